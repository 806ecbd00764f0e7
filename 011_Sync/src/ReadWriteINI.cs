/*
 * Reads and writes single values in Windows INI files through the kernel32 profile-string
 * functions, with sections and keys given as enum members whose names become the literal text in
 * the file.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Sync
{
    public class ReadWriteINI
    {

        //API to write values to INI file.
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);


        //API to read values from INI file.
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);

         /// <summary>
         /// Member names are written verbatim, so renaming a member changes the key looked up in
         /// existing files.
         /// </summary>
         public enum INIKey { Connected, Paused, Syncfolder, PrivateEnc,ReConnected,UserName,BANDWIDTH,CurrentLanguage};
        public enum INISection {BriveDorSync, BriveDor };
       
        //Method to write a value to the ini file.
        public static void IniWriteValue( INISection Section, INIKey Key, string Value, string INIPath)
        {
            // Under the Win32 rules, a null Value deletes the key instead of writing it.
            WritePrivateProfileString(Section.ToString(), Key.ToString(), Value, INIPath);
        }

        // Method to read value from INI file.
        public static string IniReadValue(INISection Section, INIKey Key, string INIPath)
        {
          // A missing key or file yields "", the default passed below. Values longer than 254
          // characters come back truncated, because the buffer holds 255 characters including the
          // terminating null.
          StringBuilder temp = new StringBuilder(255);
          int i = GetPrivateProfileString(Section.ToString(), Key.ToString(), "", temp, 255, INIPath);
          return temp.ToString();
        }
        /// <summary>
        /// Same read, but with a free-form section name for sections not listed in INISection.
        /// </summary>
        public static string IniReadValue(string Section, INIKey Key, string INIPath)
        {
            StringBuilder temp = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key.ToString(), "", temp, 255, INIPath);
            return temp.ToString();
        }  
    }
}
