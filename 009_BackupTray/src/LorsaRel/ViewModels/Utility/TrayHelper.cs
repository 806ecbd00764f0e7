/*
 * Base for the tray helpers. Each helper instance keeps its own string settings in IniParams,
 * updated through AddToIniParams, while the local path fields are static and shared by all
 * helpers.
 */
using IDComponent.Utility;
using System.Collections.Generic;
using System.IO;

namespace LorsaRel.ViewModels.Utility
{
  public abstract class TrayHelper
  {
    public Util objUtil;
    public Dictionary<string, string> IniParams = new Dictionary<string, string>();
    public static string LOCALPATH = "";
    public static string FILEPATHNAME = "";
    public static void SetLocalPath()
    {
      FileReadWrite objfilereadwrite = new FileReadWrite();
      objfilereadwrite.GetLocalandAppDataPath(ref TrayHelper.LOCALPATH, ref TrayHelper.FILEPATHNAME);

      // If FileReadWrite leaves LOCALPATH empty, the running executable's folder, with a trailing
      // backslash, is used instead.
      if (TrayHelper.LOCALPATH == "")
      {
        TrayHelper.LOCALPATH = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\";
      }
    }

    /// <summary>
    /// Inserts a new key or overwrites an existing one, so the last value for a key wins. Failures
    /// go to the tray trace.
    /// </summary>
    public void AddToIniParams(string Key, string value)
    {
      try
      {
        if (IniParams.ContainsKey(Key))
        {
          IniParams[Key] = value;
        }
        else
        {
          IniParams.Add(Key, value);
        }
      }
      catch (System.Exception ex)
      {
        objUtil.Write_TrayTrace("Error in abstract class TrayHelper.AddToIniParams: " + ex.Message);
      }
    }
  }
}
