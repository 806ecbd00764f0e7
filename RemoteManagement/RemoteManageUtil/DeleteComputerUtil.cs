// The local side of "delete computer" from the console: the profile's machine is marked deleted in the user's server INI.
using IDComponent.AppResource;
using IDComponent.Utility;

namespace RemoteManagement.RemoteManageUtil
{
    public static class DeleteComputerUtil
    {
        private static string ServerIniFolder(string username)
        {
            return Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + username + "\\";
        }

        /// <summary>Writes IsComputerDeleted=1 for the profile's user; false when the INI can't be written.</summary>
        public static bool DeleteComputer(string username, string profilename)
        {
            Util util = new Util(Util.GetLocalPath(), string.Empty);
            bool written = util.WriteUserProfile(ServerIniFolder(username), ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "IsComputerDeleted", "1");
            RemoteLog.Write_Trace("DeleteComputer " + username + "::" + profilename + " : " + written);
            return written;
        }

        public static bool IsComputerDeleted(string username, string profilename)
        {
            string deleted = string.Empty;
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(ServerIniFolder(username), ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "IsComputerDeleted", ref deleted);
            return deleted == "1";
        }
    }
}
