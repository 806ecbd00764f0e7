// Converts TrayViewModel.ImageIndex (TrayViewModelService.TrayIconIndex) to its icon of Properties/Resources.
using System;
using System.Globalization;
using System.Windows.Data;

namespace LorsaRel.Views
{
    public class IndexToIconConverter : IValueConverter
    {
        public static readonly IndexToIconConverter Instance = new IndexToIconConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an int falls back to 15, which reaches the final branch and
            // gives "tray_icon".
            int index = value is int ? (int)value : 15;
            string name;
            // Traced examples: index 2 gives "sync_tray03_dis" and index 7 gives "sync_tray03".
            // Indexes 10 to 15 fall through to "tray_icon".
            if (index >= 0 && index <= 4)
                name = "sync_tray0" + (index + 1) + "_dis";
            else if (index >= 5 && index <= 9)
                name = "sync_tray0" + (index - 4);
            else if (index == 16)
                name = "tray_icon_dis";
            else if (index == 17)
                name = "tray_quotafull";
            else if (index == 18)
                name = "tray_quotafull_dis";
            else
                name = "tray_icon";
            // The icon is looked up by name in the resource culture and returned as stored; a
            // missing name yields null.
            return Properties.Resources.ResourceManager.GetObject(name, Properties.Resources.Culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way, so converting an icon back to an index is not supported.
            throw new NotSupportedException();
        }
    }
}
