// Space used by the local (wimlib) copy of the default backup set: the files under <PortableDrive>:\<product>Local\.
using System;
using System.IO;
using System.Linq;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.Wimlib
{
    public class WimlibLocalFolderSize
    {
        /// <summary>"12.5 MB"-style size; empty when no local drive is set or its folder is missing.</summary>
        public string GetWimlibSpaceUsed(Util util)
        {
            try
            {
                string drive = string.Empty;
                string product = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                util.ReadUserProfile(util.APPDATA_PATH + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), product, "PortableDrive", ref drive);
                if (string.IsNullOrEmpty(drive.Trim('\\')))
                {
                    return string.Empty;
                }
                string folder = drive.Trim('\\') + ":\\" + (product.ToLowerInvariant() == "brivedor" ? "BriveDorLocal" : "ElmeRaLocal") + "\\";
                if (!Directory.Exists(folder))
                {
                    return string.Empty;
                }
                return Util.FormatSize(new DirectoryInfo(folder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length));
            }
            catch (Exception ex)
            {
                util.Write_Trace("GetWimlibSpaceUsed: " + ex.Message);
                return string.Empty;
            }
        }
    }
}
