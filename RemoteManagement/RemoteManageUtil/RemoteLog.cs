// Trace of remote management: lines go to the product trace (IBCOMMON\Trace.txt under the data root) marked "RM".
using IDComponent.Utility;

namespace RemoteManagement.RemoteManageUtil
{
    public static class RemoteLog
    {
        public static void Write_Trace(string message)
        {
            try
            {
                new Util(Util.GetLocalPath(), string.Empty).Write_Trace("RM: " + message);
            }
            catch
            {
            }
        }
    }
}
