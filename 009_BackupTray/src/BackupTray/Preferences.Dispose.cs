/*
 * Handles preference-form events by saving checkbox states as "1" or "0" into a user profile whose
 * folder is LOCALPATH plus IBCOMMON plus a trailing backslash, and releases the form's component
 * container on disposal.
 */
using System;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using System.Runtime;

using System.Net.NetworkInformation;

using Microsoft.Win32;


namespace BackupTray
{
	public partial class Preferences : System.Windows.Forms.Form
	{
        private void chkEnableAutoUpdate_CheckedChanged(object sender, System.EventArgs e)
        {
            string sAutoUpdateStatus = "";
            if (chkEnableAutoUpdate.Checked == true)
            {
                sAutoUpdateStatus = "1";
            }
            else
            {
                sAutoUpdateStatus = "0";
            }
         

            // Every toggle also writes an empty AutoUpdateDate, so any stored date is cleared
            // whenever this setting changes.
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AutoUpdateStatus", sAutoUpdateStatus);
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AutoUpdateDate", "");


        }

        private void lvwExclFullPath_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
        {

        }

		private void lvwExclPartPath_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
		
		}
		
		private void chkSleepMode2_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Exceptions from the write are caught and ignored, so the checkbox still changes
				// even when saving fails.
				objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SLEEPMODEATBACKUP", chkSleepMode2.Checked?"1":"0");
			}
			catch
			{

			}
		}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only when disposing is true, meaning the call came
			// from Dispose rather than a finalizer; base.Dispose runs either way.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
