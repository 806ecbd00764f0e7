// Strongly typed access to Properties/Resources.resx (the tray's icons and images).
namespace BackupTray.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("BackupTray.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static global::System.Drawing.Icon form_icon
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("form_icon", Culture))); }
        }

        internal static global::System.Drawing.Icon tray_icon
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("tray_icon", Culture))); }
        }

        internal static global::System.Drawing.Icon tray_icon_dis
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("tray_icon_dis", Culture))); }
        }

        internal static global::System.Drawing.Icon tray_quotafull
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("tray_quotafull", Culture))); }
        }

        internal static global::System.Drawing.Icon tray_quotafull_dis
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("tray_quotafull_dis", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_MinMaxClose
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_MinMaxClose", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_ico_helpsm_clk
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_ico_helpsm_clk", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_ico_helpsm_nor
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_ico_helpsm_nor", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_ico_helpsm_ovr
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_ico_helpsm_ovr", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_ico_miniclose
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_ico_miniclose", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_notification_alerticon
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_notification_alerticon", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_pic_Close
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_pic_Close", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ide_pref_logo
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ide_pref_logo", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ids_default_file
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ids_default_file", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ids_tray_pausesync
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ids_tray_pausesync", Culture))); }
        }

        internal static global::System.Drawing.Bitmap ids_tray_resumesync
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ids_tray_resumesync", Culture))); }
        }

        internal static global::System.Drawing.Bitmap pref_strip_topcenter
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("pref_strip_topcenter", Culture))); }
        }

        internal static global::System.Drawing.Bitmap pref_strip_topleft
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("pref_strip_topleft", Culture))); }
        }

        internal static global::System.Drawing.Bitmap pref_strip_topright
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("pref_strip_topright", Culture))); }
        }

        internal static global::System.Drawing.Bitmap preference_logo
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("preference_logo", Culture))); }
        }
    }
}
