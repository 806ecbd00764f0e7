// Mailbox folders of the brick-level (mailbox) tree.
using System.Collections.Generic;
using IDComponent.Utility;

namespace AdvanceBackup.Exchange
{
    public class BrickLevel
    {
        /// <summary>
        /// Adds the folders of a mailbox (server \ storage group or database \ mailbox). They are read through MAPI
        /// (Redemption), which this machine has not: the list stays empty and the mailbox is taken as a whole.
        /// </summary>
        public void DB_Mailboxes(string sServer, string sGroup, string sMailbox, ref List<string> lstFolders)
        {
            new Util().Write_Trace("BrickLevel.DB_Mailboxes: no MAPI profile for " + sServer + "\\" + sGroup + "\\" + sMailbox);
        }
    }
}
