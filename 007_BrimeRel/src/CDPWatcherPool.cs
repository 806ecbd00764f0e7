/*
 * Carries a changed file name and its change type as event arguments. ToString joins them as the
 * name, ">>", and then the change type's numeric value.
 */
using System;
using System.Security.Permissions;
using BriveDorWatcher;
using IDComponent.Utility;

namespace BrimeRel
{
    public class CDPNotificationInfo
    {
        public String FileName { get; set; }
        public CDPChangeType Action { get; set; }

        public override string ToString()
        {
            return FileName + ">>" + (int)this.Action;
        }
    }
    public class CDPNotificationEvent : EventArgs
    {
        public CDPNotificationInfo CDPNotification { get; set; }
    }
}
