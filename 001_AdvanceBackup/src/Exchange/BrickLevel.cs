// Mailbox folders of the brick-level (mailbox) tree.
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using IDComponent.Utility;

namespace AdvanceBackup.Exchange
{
    public class BrickLevel
    {
        /// <summary>
        /// Adds the top folders of a mailbox (server \ storage group or database \ mailbox) as the Exchange Management Shell lists
        /// them (Get-MailboxFolderStatistics). When the shell cannot list them the list stays empty and the mailbox is taken as a whole.
        /// </summary>
        public void DB_Mailboxes(string sServer, string sGroup, string sMailbox, ref List<string> lstFolders)
        {
            try
            {
                RunspaceConfiguration config = RunspaceConfiguration.Create();
                PSSnapInException warning = null;
                config.AddPSSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", out warning);
                using (Runspace runspace = RunspaceFactory.CreateRunspace(config))
                {
                    runspace.Open();
                    Pipeline pipeline = runspace.CreatePipeline();
                    Command command = new Command("Get-MailboxFolderStatistics");
                    command.Parameters.Add("Identity", sMailbox);
                    pipeline.Commands.Add(command);
                    foreach (PSObject folder in pipeline.Invoke())
                    {
                        // Only the mailbox's top folders ("/Inbox"); their subfolders go with them.
                        if (folder.Properties["FolderPath"].Value.ToString().LastIndexOf('/') == 0)
                            lstFolders.Add(folder.Properties["Name"].Value.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                new Util().Write_Trace("BrickLevel.DB_Mailboxes " + sServer + "\\" + sGroup + "\\" + sMailbox + ": " + ex.Message);
            }
        }
    }
}
