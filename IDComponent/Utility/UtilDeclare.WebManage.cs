// UtilDeclare members the service's remote management (007 RemoteManage) uses.
using System;

namespace IDComponent.Utility
{
    public partial class UtilDeclare
    {
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
    }
}
