// Two schedule records are the same schedule when they belong to the same user and backup set (case ignored).
using System;
using System.Collections.Generic;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace IDComponent.Scheduler
{
    public class SchDataCompare : IEqualityComparer<Scheduledval>
    {
        public bool Equals(Scheduledval x, Scheduledval y)
        {
            return string.Equals(x.username, y.username, StringComparison.OrdinalIgnoreCase)
                && string.Equals(x.BackupsetName, y.BackupsetName, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(Scheduledval obj)
        {
            return ((obj.username ?? "").ToLowerInvariant() + "\n" + (obj.BackupsetName ?? "").ToLowerInvariant()).GetHashCode();
        }
    }
}
