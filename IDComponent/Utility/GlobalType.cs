// Shared record types of the product.
namespace IDComponent.Utility
{
    public partial class GlobalType
    {
        /// <summary>
        /// One schedule record of the schedule data file.
        /// </summary>
        public struct Scheduledval
        {
            /// <summary>
            /// Every field, recordno and Nexttransfer included, is a string, so the struct checks
            /// no format or range. A default Scheduledval has all of them null, and as a struct it
            /// is copied whenever it is assigned or passed.
            /// </summary>
            public string BackupsetName;
            public string username;
            public string recordno;
            public string Nexttransfer;
            public string Actualtransfer;
            public string destination;
            public string Mailto;
            public string Ccto;
            public string mailnoti;
            public string EncOption;
            public string Mirroring;
            public string ScheduledForDay;
            public string CuttOffTime;
            public string ProfileUser;
            public string Drive;
            public string hostname;
            public string deletefile;
            public string Type;
            public string Frequency;
            public string Datesort;
            public string Attachlog;
        }
    }
}
