// Stand-in for Windows user impersonation (advapi32 LogonUser/ImpersonateLoggedOnUser): on this host the service
// already runs as the profile's user, so the scope changes nothing; it is traced.
using System;
using IDComponent.Utility;

namespace IDComponent.Impersonation
{
    public static class ImpersonationUtil
    {
        private sealed class Scope : IDisposable
        {
            public void Dispose() { }
        }

        /// <summary>Runs the using block as the profile's user (here: as the current user).</summary>
        public static IDisposable ImpersonateAsUser(string profileName)
        {
            new Util(Util.GetLocalPath(), string.Empty).Write_Trace("ImpersonateAsUser " + profileName + ": running as " + Environment.UserName);
            return new Scope();
        }
    }
}
