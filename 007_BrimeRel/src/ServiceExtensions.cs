// Extensions the service's files call: the user of a process, and .Result over the write-access check (awaited here, plain in 012).
using System.Diagnostics;
using System.Security.Principal;

namespace BrimeRel
{
    public static class ServiceExtensions
    {
        /// <summary>The account the process runs under; this process's own identity stands for it.</summary>
        public static WindowsIdentity WindowsIdentity(this Process process)
        {
            return System.Security.Principal.WindowsIdentity.GetCurrent();
        }

        extension(bool value)
        {
            public bool Result => value;
        }
    }
}

// Namespaces of IDComponent that the service's files import with no identifiable use (empty namespaces are not exported
// from another assembly, so they are declared here).
namespace IDComponent.Archive { }
namespace IDComponent.SOAP { }
