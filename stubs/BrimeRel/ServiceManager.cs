// Stand-in for the Windows service manager's view of the VSS services (VSS, swprv) that the entire-machine backup checks and
// starts: the VSS stand-in (stubs/VSS) is always running. Any other service goes to System.ServiceProcess as before.
using System;
using System.Linq;
using System.ServiceProcess;

namespace BrimeRel
{
    public class ServiceController
    {
        static readonly string[] vssServices = { "VSS", "swprv" };
        readonly System.ServiceProcess.ServiceController real;

        public ServiceController(string name)
        {
            if (!vssServices.Contains(name, StringComparer.OrdinalIgnoreCase))
                real = new System.ServiceProcess.ServiceController(name);
        }

        public ServiceControllerStatus Status { get { return real == null ? ServiceControllerStatus.Running : real.Status; } }

        public void Start()
        {
            if (real != null)
                real.Start();
        }

        public void WaitForStatus(ServiceControllerStatus status, TimeSpan timeout)
        {
            if (real != null)
                real.WaitForStatus(status, timeout);
        }
    }
}
