namespace LorsaRel.Properties
{
  [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCode]
  internal class Resources
  {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
        {
          resourceMan = new global::System.Resources.ResourceManager("LorsaRel.Properties.Resources", typeof(Resources).Assembly);
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    internal static string LBL_CLOUDSPACE
    {
      get { return ResourceManager.GetString("LBL_CLOUDSPACE", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray01
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray01", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray01_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray01_dis", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray02
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray02", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray02_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray02_dis", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray03
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray03", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray03_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray03_dis", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray04
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray04", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray04_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray04_dis", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray05
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray05", resourceCulture); }
    }

    internal static global::System.Drawing.Icon sync_tray05_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("sync_tray05_dis", resourceCulture); }
    }

    internal static global::System.Drawing.Icon tray_icon
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("tray_icon", resourceCulture); }
    }

    internal static global::System.Drawing.Icon tray_icon_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("tray_icon_dis", resourceCulture); }
    }

    internal static global::System.Drawing.Icon tray_quotafull
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("tray_quotafull", resourceCulture); }
    }

    internal static global::System.Drawing.Icon tray_quotafull_dis
    {
      get { return (global::System.Drawing.Icon)ResourceManager.GetObject("tray_quotafull_dis", resourceCulture); }
    }
  }
}
