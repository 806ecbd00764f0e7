// Base of the product's view models: property-change notification and the profile paths, resource names and Util every view model reads.
using System;
using System.ComponentModel;

using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDUserControlLib.ViewModels.BaseViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Data root of the product (INI files, logs), with its trailing separator.
        /// </summary>
        public string AppPath { get; set; }

        /// <summary>
        /// Folder of the running program.
        /// </summary>
        public string ExePath { get; set; }

        /// <summary>
        /// Windows profile the program runs under.
        /// </summary>
        public string ProfileName { get; set; }

        public string IBCOMMON { get; set; }
        public string IBWINIDRIVEINI { get; set; }
        public string IBACKUPIDRIVE { get; set; }
        public string IBWINSERVERINI { get; set; }
        public string ELMERAIDRIVE { get; set; }

        public Util ObjUtil { get; set; }

        public BaseViewModel()
        {
            AppPath = Util.GetAppDataPath();
            ExePath = AppDomain.CurrentDomain.BaseDirectory;
            ProfileName = Util.GetCurrentProfilename();
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            ObjUtil = new Util(AppPath, ExePath);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
