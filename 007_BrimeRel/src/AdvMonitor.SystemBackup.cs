/*
 * Runs the setup phase of a whole-machine backup, then chooses between a full and an incremental
 * run. StartSystemBackup parses the argument string, checks free space, OS version and volumes,
 * then launches SystemBackUp.exe on a worker thread to snapshot and enumerate the volumes. It
 * coordinates with that process only through files: termfile is polled for a "3" cancel signal,
 * globalpath.txt signals that a snapshot attempt ended ("3" meaning failure), and state.xml is the
 * state file that the disk elements are appended to. The shared EntireMachineBackup singleton
 * carries paths, flags and the chosen operation type to later stages. ProcessDrivesForBitmapError
 * and IsEnoughSpaceAvailableForDB feed that choice, while ValidateDB separately checks that the
 * zipped metadata database unpacks and opens.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Linq;
using System.Management;
using System.Xml.XPath;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using DedupBackup;
using dedupengine;
using IDShared.Utils;
using BrimeRel.BackupLibraryNs;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using IDComponent.BackupRestore;
using IDComponent.Utility;
using UsnJournal;


namespace BrimeRel
{
	partial class AdvMonitor
	{
		/// <summary>
		/// Returns true on most early stops (low space, no volumes, VSS disabled or failing,
		/// snapshot failure, cancellation during a wait) and false on the OS version check or any
		/// exception caught below. After a completed setup it returns whether termfile held "3" at
		/// the final check.
		/// </summary>
		public bool StartSystemBackup(string sCmdArgs, string termfile, string strAdmStatus, string sSessionFile)
		{
			try
			{
				// Receives the termfile content on every poll; a trimmed value of "3" is treated
				// as a cancel request throughout this method.
				var strConnRetry = string.Empty;
				var bTermFlag = false;
				String l_username_str = String.Empty;

				// Snapsho creevtion variables
                String sWorkDir = String.Empty, strCmdArgs = string.Empty, sUsername = string.Empty, sShadowcopyVolume = string.Empty;
				// Cleared at the start of each run so no disk entries remain from an earlier call
				// on this instance.
				InternalDiskInfo.Clear();
				// The same XmlDocument is passed to getAllVolumes and is later loaded from
				// state.xml. XmlNode.AppendChild only accepts nodes owned by the same document, so
				// these two uses must share this instance.
				XmlDocument stateFileReport = new XmlDocument();
				List<XmlElement> diskListXmlElement = new List<XmlElement>();

				string sRootBackupSetType = "";
				bool IsOnlineBackup = false;
				bool noBitmapError = false;
				String tmpPath = String.Empty, srcVolumesPath = String.Empty, sShadowSessionFile = String.Empty;


				objUtil.Write_Trace("Entered AdvMonitor.StartSystemBackup() diskinfo changes");

				// If Backup set ID exists, then extract it
				var cmdArgs = sCmdArgs.Split(new char[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
				if (cmdArgs.Length > 1)
				{
					sRootBackupSetType = cmdArgs[0];
					// Index 2 is read although only Length > 1 is checked, so a two-field argument
					// string throws here and lands in the outer catch, which returns false. A
					// missing account (index 3) is read from the profile below.
					sWorkDir = cmdArgs[2];
					if (cmdArgs.Length > 3)
						sUsername = cmdArgs[3];
					if (cmdArgs[0].Equals("IDMachineBkset"))
						IsOnlineBackup = true;
				}

				// Without a caller-supplied session log, a new timestamped file is created, and
				// every user-facing error below goes into it.
				if (String.IsNullOrEmpty(sSessionFile))
					Util.CreateTimeStampFile(ref sShadowSessionFile);
				else
					sShadowSessionFile = sSessionFile;
				objUtil.Write_Log(sShadowSessionFile, "[HEADER:]", (int)LogFileStatus.INFORMATION);
                // Any BitLocker list left over from an earlier run is removed before the volumes
                // are inspected again.
                string bitLocFile = sWorkDir + "\\BitlockedVolumes.txt";
                if (File.Exists(bitLocFile))
                    File.Delete(bitLocFile);


				objUtil.Write_Trace("[TRACE ADDED][AdvMonitor.StartSystemBackup()] Before Del EMB Folder");
				try
				{
					// Delete old EMB folder
					l_username_str = Util.CurrentUser(objUtil.APPDATA_PATH);
                    // The EMB folder lives under the common data folder at
                    // <strLocalPath><IBCOMMON>\<current user>\EMB. A failure to delete it is only
                    // traced, and the backup goes on.
                    tmpPath = strLocalPath + IBCOMMON;
					if (!tmpPath.EndsWith("\\")) tmpPath = tmpPath + "\\";
                    srcVolumesPath = tmpPath + l_username_str + "\\EMB";
                    if (Directory.Exists(srcVolumesPath + "\\"))
                    {
                        Util.ForceDeleteDirectory(srcVolumesPath + "\\");
                        objUtil.Write_Trace("[TRACE ADDED][AdvMonitor.StartSystemBackup()] Deleting EMB Folder");
						if (Directory.Exists(srcVolumesPath + "\\"))
							objUtil.Write_Trace("[TRACE ADDED][AdvMonitor.StartSystemBackup()] Folder exists after Util.ForceDeleteDirectory. " + srcVolumesPath);
						else
							objUtil.Write_Trace("[TRACE ADDED][AdvMonitor.StartSystemBackup()] Folder does not exists after Util.ForceDeleteDirectory. " + srcVolumesPath);
					}
				}
				catch (Exception delEx)
				{
					objUtil.Write_Trace("Error in AdvMonitor.StartSystemBackup-Util.ForceDeleteDirectory: " + delEx.ToString());
				}
				objUtil.Write_Trace("[TRACE ADDED][AdvMonitor.StartSystemBackup()] After Del EMB Folder");

				// find out the user from the briveDorWinuser.ini file
				if (string.IsNullOrEmpty(sUsername))
				{
					// If the arguments carried no account, the UserName entry from the profile ini
					// is used. An empty result still reaches the calls below.
					objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUsername);
				}

				// set the flag so that no other emb backup starts at the same time
				int backupStatus = EntireMachineBackup.Instance.GetBackupStatus(sUsername);
				EntireMachineBackup.Instance.SetBackupStatus(sUsername, true);

				// delete some files which may not have been deleted
				if (File.Exists(sWorkDir + "\\globalpath.txt"))
					Util.DeleteFileEx(sWorkDir + "\\globalpath.txt");

                var snapshotDrive = new DriveInfo(Environment.GetEnvironmentVariable("SystemDrive"));
                // The free space on the system drive must be above 419430400 bytes. Otherwise the
                // run stops and returns true.
                if (snapshotDrive.AvailableFreeSpace <= 419430400)
                {
					objUtil.Write_Log(sShadowSessionFile, "Entire Machine Backup failure, Reason: Operating System Drive has insufficient space for Machine Backup snapshot creation, Please have Freespace more than 1 GB for successfull backup", (int)LogFileStatus.ERROR);
                    // Writing "3" to globalpath.txt records the failure in the same form that a
                    // failed snapshot process leaves.
                    File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
                    return true;
                }

                // get all volume information
                string volumesList = string.Empty;
                string diskStatus = string.Empty;
                var latestOsVersion = 0.0;
                // getAllVolumes returns the snapshot volume list and fills volumesList, a
                // '#'-separated list that is split below. It also fills diskStatus and the OS
                // version.
                string srcVolumes = getAllVolumes(ref diskListXmlElement, stateFileReport, ref volumesList, ref diskStatus, ref latestOsVersion);

                objUtil.Write_Trace("AdvMonitor.StartSystemBackup() - Volumes: " + srcVolumes);
                // A version of 6 or lower stops the run. For example 6.0 stops here while 6.1
                // continues. This is one of the few setup failures that returns false.
                if (latestOsVersion <= 6)
                {
                    objUtil.Write_Log(sShadowSessionFile, "Entire Machine Backup could not be initiated as it is supported for Windows 7 and above only", (int)LogFileStatus.ERROR);
                    objUtil.Write_Trace("Entire Machine Backup supported for Windows 7 and above operating system, Skipping the Backup: " + latestOsVersion);
                    File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
                    return false;
                }

                if (string.IsNullOrEmpty(srcVolumes))
                {
                    // diskStatus "1" means a spanned disk and "2" a BitLocker-encrypted OS drive.
                    // Any other value gets only the generic messages below.
                    if (!string.IsNullOrEmpty(diskStatus))
                    {
                        if (diskStatus == "1")
                        {
                            String enhn = "Entire Machine Backup failure:: Span disk found, Skipping the Backup.Reason:Shadow Copy cannot be created for disk";
                            objUtil.Write_Log(sShadowSessionFile, enhn, (int)LogFileStatus.ERROR);
                            objUtil.Write_Trace("AdvMonitor.StartSystemBackup: Span disk found, Skiping the Backup");

                        }
                        else if (diskStatus == "2")
                        {
                            //EMB Enhancn: bit locked os volume info.
                            string bitlockreason = "Failed to proceed with the entire machine backup. Reason: The OS drive is BitLocker-encrypted. As an alternative, we recommend performing a file/folder backup to ensure your data remains protected.";
                            objUtil.Write_Log(sShadowSessionFile, bitlockreason, (int)LogFileStatus.ERROR);
                            objUtil.Write_Trace("AdvMonitor.StartSystemBackup: Os drive is bit locked, Skiping the Backup");
                            objUtil.Write_Trace(bitlockreason);
                        }
                    }
                    objUtil.Write_Trace("AdvMonitor.StartSystemBackup: Volumes list is empty for disk ");
                    File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
                    objUtil.Write_Log(sShadowSessionFile, "Error while getting volumes from disk", (int)LogFileStatus.ERROR);
                    return true;
                }
					
				// get state file path
				var currdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				// Path of the state file that the enumeration writes. The method later waits for
				// it and appends the disk elements to it.
				String sXmlFile = strLocalPath + IBCOMMON + "\\" + "state.xml";

				//Enumerate using Ntfs usinf CMD
				String configOption = "/statefile=\"" + sXmlFile + "\"";
				String recursiveOption = "/r";
				String skipDeniedOption = "/skipdenied";
				String verbosity = "/verbosity=3";
				var src = srcVolumes;
				var srcUserVolumes = string.Empty;
				// A SystemVolumes entry in the profile replaces the detected volumes for the first
				// snapshot attempt only. The fallback command always uses volumesList.
				objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" , IBWINIDRIVEINI, ELMERAIDRIVE, "SystemVolumes", ref srcUserVolumes);
				if (!string.IsNullOrEmpty(srcUserVolumes))
				{
					src = srcUserVolumes;
				}
				// Two command lines are prepared with the same state file and flags. shadcopy
				// drives the first snapshot attempt and ntfscmd the retry after a "3" result.
				string shadcopy = configOption + " " + verbosity + " " + recursiveOption + " " + skipDeniedOption + " " + src + " ";
				string ntfscmd = configOption + " " + verbosity + " " + recursiveOption + " " + skipDeniedOption + " " + volumesList + " ";

				objUtil.Write_Trace("AdvMonitor.StartSystemBackup() - strCmdLine: " + shadcopy);
				strCmdArgs = shadcopy;

				// [IS] Allow user to disable VSS via GUI along with loomingly use if VSS fails
				string strFlag = string.Empty;
				// Only an explicit "0" disables VSS. An empty or missing entry lets the backup
				// proceed.
				objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "USEVSS", ref strFlag);
				// If Open File Backup option is disabled from UI, then dont proceed with VSS
				if ("0".Equals(strFlag))
				{
					objUtil.Write_Log(sShadowSessionFile, "Cannot initialize VSS. User has disabled Open File Backup in Settings", (int)LogFileStatus.ERROR);
                    File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
					objUtil.Write_Trace("User has disabled Open File Backup in Settings");
					return true;
				}

				// start vss service
				if (!initializevss())
				{
					objUtil.Write_Log(sShadowSessionFile, "Sytem Backup failure. Reason: Unable to create volume shadow copy snapshots, COM Failure.", (int)LogFileStatus.ERROR);
                    File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
					objUtil.Write_Trace("error in initilaising the vss service");
					return true;
				}

                // Calculate size in bytes for all user volumes, stored for Storage Used calculation by GUI
                UsnProgram.GetUsnInfoForNtFsVolumes(volumesList, objUtil);

                try
                {
                    // Get src folders size
                    long srcSizeInBytes = 0;
                    // Each non-empty '#' entry gives its first character as a drive letter, and
                    // that drive's used bytes are added to the total. For example C with 500 GB
                    // total and 200 GB free adds 300 GB.
                    String[] arrDrives = volumesList.Split(new char[] { '#' });
                    var drv = string.Empty;

                    foreach (String dr in arrDrives)
                    {
                        if (dr != string.Empty)
                        {
                            drv = dr.Substring(0, 1);
                            DriveInfo drive = new DriveInfo(drv);
                            srcSizeInBytes = srcSizeInBytes + (drive.TotalSize - drive.AvailableFreeSpace);
                        }
                    }
                    objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmbSize", srcSizeInBytes.ToString());
                }
                catch (Exception)
                {
                    // On any error, EmbSize is written as 0 and the partial sum is discarded, so
                    // the GUI never reads a half-computed size.
                    int srcSizeInBytes = 0;
                    objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmbSize", srcSizeInBytes.ToString());
                }
				
				// SystemBackUp.exe runs on its own thread, and this method only observes it
				// through files. The lambda captures the variable strCmdArgs, not a copy of its
				// value.
				var vssThread = new Thread(() => LaunchSystemBkpProcess("\"" + sWorkDir + "\\SystemBackUp.exe\"", strCmdArgs, termfile,strAdmStatus));
				vssThread.Start();

				// Polls once a second until globalpath.txt appears. A "3" in termfile ends the
				// wait early, marks failure in globalpath.txt and returns true.
				do
				{
					objUtil.ReadUTF8file(strLocalPath, termfile, ref strConnRetry, -1);
					if (strConnRetry.Trim() == "3")
					{
						objUtil.Write_Trace("emb backup cancelled, breaking while loop1");
                        File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
                        return true;
					}
					Thread.Sleep(1000);
				} while (!File.Exists(sWorkDir + "\\globalpath.txt"));

				var methodToCreateSnapShot = String.Empty;

				objUtil.Read_File(sWorkDir + "\\", "globalpath.txt", System.Text.Encoding.ASCII, ref methodToCreateSnapShot);
				// Content "3" means the first snapshot method failed. The marker is deleted so the
				// second wait does not end at once, and the run retries with the volumesList
				// command.
				if (!String.IsNullOrEmpty(methodToCreateSnapShot) && methodToCreateSnapShot.Trim() == "3")
				{
					objUtil.Write_Trace("error while creating the snapshots continuing with second method");
					if (File.Exists(sWorkDir + "\\" + "globalpath.txt"))
						Util.DeleteFileEx(sWorkDir + "\\" + "globalpath.txt");

					strCmdArgs = ntfscmd;
					objUtil.Write_Trace("Continuing Fallback shadow copy with second method cmdargs::" + strCmdArgs);
					var vssThread1 = new Thread(() => LaunchSystemBkpProcess("\"" + sWorkDir + "\\SystemBackUp.exe\"", strCmdArgs, termfile, strAdmStatus));
					vssThread1.Start();

					do
					{
						objUtil.ReadUTF8file(strLocalPath, termfile, ref strConnRetry, -1);
						if (strConnRetry.Trim() == "3")
						{
							objUtil.Write_Trace("emb backup cancelled, breaking while loop2");
                            File.WriteAllText(sWorkDir + "\\globalpath.txt", "3");
                            return true;
						}
						Thread.Sleep(1000);
					} while (!File.Exists(sWorkDir + "\\globalpath.txt"));

					methodToCreateSnapShot = String.Empty;
					objUtil.Read_File(sWorkDir + "\\", "globalpath.txt", System.Text.Encoding.ASCII, ref methodToCreateSnapShot);
					// If the second attempt also reports "3", the backup stops. No third method is
					// tried.
					if (!String.IsNullOrEmpty(methodToCreateSnapShot) && methodToCreateSnapShot.Trim() == "3")
					{
						objUtil.Write_Log(sShadowSessionFile, "Entire Machine Backup failure. Reason: Unable to create volume shadow copy snapshots, COM failure.", (int)LogFileStatus.ERROR);
						objUtil.Write_Trace("error while creating the snapshots , check systembkptrce file for more info");
                        return true;
					}
				}

				// The state file must exist before the disk elements can be appended, so this
				// waits for it in one-second steps.
				do
				{
					System.Threading.Thread.Sleep(1000);
				} while (!File.Exists(sXmlFile));

                // Add Disk Information - Bitmap
                EntireMachineBackup.Instance.isDiskInfoUpdateFailed = false;
                // A failure here does not stop the backup. It is recorded only in
                // isDiskInfoUpdateFailed, which was reset just above.
                try
                {
                    // The singleton gets references to the same list and document. The list is
                    // cleared once the elements have been appended to state.xml.
                    EntireMachineBackup.Instance.diskXmlelement = diskListXmlElement;
                    EntireMachineBackup.Instance.stateXmlreport = stateFileReport;
                    stateFileReport.Load(sXmlFile);
                    // The disk elements are appended under the first BriveDorCopyState element; if
                    // there is none, disks[0] throws and only isDiskInfoUpdateFailed records it.
                    var disks = stateFileReport.GetElementsByTagName("BriveDorCopyState");
                    foreach (XmlElement dk in diskListXmlElement)
                    {
                        disks[0].AppendChild(dk);
                    }
                    stateFileReport.Save(sXmlFile);
                    diskListXmlElement.Clear();
                    // The host name is stamped on state.xml as ComputerName after the disk
                    // elements have been saved.
                    objUtil.AddAttributeToStateXml(Util.GetHostName(), "ComputerName", sXmlFile);
                }
                catch (Exception stateAddEx)
                {
                    EntireMachineBackup.Instance.isDiskInfoUpdateFailed = true;
                    objUtil.Write_Trace("error while adding disk information to state.xml " + stateAddEx.ToString());
                }

                Thread.Sleep(100);
				// A last cancellation check decides both the status written for strAdmStatus and
				// the method's final return value.
				objUtil.ReadUTF8file(strLocalPath, termfile, ref strConnRetry, -1);
				if (strConnRetry.Trim() == "3")
				{
					bTermFlag = true;
				}
				Thread.Sleep(100);

				if (bTermFlag)
				{
					// The status file gets "3" for cancelled or "1" for continuing, in UTF-16.
					objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
				}
				else
				{
					objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
				}

                EntireMachineBackup.Instance.EMBBlockCurrentLocalBackup = false;
                // The comparison ignores case. Only a local machine set combined with the
                // EMBLocalBackupBlock setting blocks the USN-based path, which skips the
                // incremental checks below.
                if(sRootBackupSetType.ToLowerInvariant().Equals("IDMachineBkset[Local]".ToLowerInvariant())  && EntireMachineBackup.Instance.EMBLocalBackupBlock)
                {
                    EntireMachineBackup.Instance.EMBBlockCurrentLocalBackup = true;
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor: EMB Local backup using USN is blocked");
                }

               
				l_username_str = Util.CurrentUser(objUtil.APPDATA_PATH);
				{
					tmpPath = strLocalPath + IBCOMMON;
					if (!tmpPath.EndsWith("\\")) tmpPath = tmpPath + "\\";
					srcVolumesPath = tmpPath + l_username_str  +"\\EMB";
				}


				// The metadata database and its zipped form share one folder under IDACLUpload,
				// keyed by the account, GetCompName and the host name.
				EntireMachineBackup.Instance.EMBdbPath = tmpPath + "\\" + sUsername + "\\IDACLUpload\\" + objUtil.GetCompName(sUsername) + "\\IDMachineBackup\\" + Util.GetHostName() + "\\IDMetadata_db.dat";
                EntireMachineBackup.Instance.EMBdbZipPath = tmpPath + "\\" + sUsername + "\\IDACLUpload\\" + objUtil.GetCompName(sUsername) + "\\IDMachineBackup\\" + Util.GetHostName() + "\\IDMetadata.dat";
                EntireMachineBackup.Instance.OperationType = EntireMachineBackupType.NONE;

                // ongoing emb backup volumes dictionary
                var listofVolAcl = new List<string>();
                // Returns the volumes known from the work folder's global path data and fills
                // listofVolAcl with the volume names used for the marker folders below.
                var globalVolumes = GetVolumesFromGlobalPath(sWorkDir, listofVolAcl);

                String dbAclFolderPath;
                dbAclFolderPath = tmpPath + "\\" + sUsername + "\\IDACLUpload\\";
                if (!Directory.Exists(dbAclFolderPath))
                {   Directory.CreateDirectory(dbAclFolderPath);
                }

                EntireMachineBackupProcessManager newObj = new EntireMachineBackupProcessManager();
                newObj.Compress_Directory(dbAclFolderPath);

                // now initialize the EMB operations
                EntireMachineBackup.Instance.Initialize(sWorkDir);

				// Delete old EMB folder
				if (Directory.Exists(srcVolumesPath + "\\"))
					Util.ForceDeleteDirectory(srcVolumesPath + "\\");
				
                string dbOpPath = EntireMachineBackup.Instance.EnumerationFolderPath + "DBOperation.txt";
                if (File.Exists(dbOpPath))
                    Util.DeleteFileEx(dbOpPath);
                int backupCount = 0;
                // Dedup users keep the earlier status unless the zipped database is missing or the
                // drive lacks more than 1 GB free, and either case forces a full backup. Every
                // other user goes full. Bitmap errors are processed only when the status is 1 and
                // at least one earlier backup is counted.
                if(!EntireMachineBackup.Instance.EMBBlockCurrentLocalBackup)
                {
                    if (UtilDedup.Instance.IsDedupServerUser(sUsername))
                    {
                        objUtil.Write_SystemBkpRestrTrace("AdvMonitor: Dedup User:" + sUsername);
                        backupCount = EntireMachineBackup.Instance.GetBackupCount(sUsername, ((sRootBackupSetType.ToLowerInvariant()) == "IDMachineBkset".ToLowerInvariant()));
                        objUtil.Write_SystemBkpRestrTrace("AdvMonitor: backupCount:" + backupCount.ToString());

                        // verify if zip is existing
                        if (!File.Exists(EntireMachineBackup.Instance.EMBdbZipPath))
                        {
                            objUtil.Write_SystemBkpRestrTrace("AdvMonitor: EMB zip does not exist, going for full backup");
                            backupStatus = 0;
                        }

                        if(!IsEnoughSpaceAvailableForDB(tmpPath))
                        {
                            objUtil.Write_SystemBkpRestrTrace("AdvMonitor: enough space not available, going for full backup");
                            backupStatus = 0;
                        }

                        if (backupStatus == 1 && backupCount > 0)
                        {
                            noBitmapError = ProcessDrivesForBitmapError(sWorkDir, src, termfile, strAdmStatus, objUtil, globalVolumes, sUsername, sShadowSessionFile);
                        }
                    }
                    else
                    {
                        objUtil.Write_SystemBkpRestrTrace("AdvMonitor: Non Dedup User going for full backup:" + sUsername);
                        backupStatus = 0;
                    }
                }

                // If the local block was set, backupCount stays 0, so a status of 1 still yields
                // FULLACL here and ends in the full branch.
                if (backupStatus == 1)
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor:globalVolumes.Count:" + globalVolumes.Count);

                    // An incremental run needs all three: known volumes, an earlier backup and a
                    // dedup account. For example, a dedup user with two volumes and a count of 3
                    // gets INCRACL, while a count of 0 gets FULLACL.
                    EntireMachineBackup.Instance.OperationType = ((globalVolumes.Count > 0) && (backupCount > 0) && UtilDedup.Instance.IsDedupServerUser(sUsername)) ? EntireMachineBackupType.INCRACL : EntireMachineBackupType.FULLACL;
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor: EntireMachineBackup.Instance.OperationType:" + EntireMachineBackup.Instance.OperationType.ToString());

                    // Even with INCRACL, the USN check can require a full scan, which sends the
                    // run to the full branch.
                    if (EntireMachineBackup.Instance.OperationType == EntireMachineBackupType.INCRACL && !(UsnJournal.UsnProgram.CheckIfFullScanRequired(globalVolumes, objUtil, sUsername, IsOnlineBackup)))
                    {
                        objUtil.Write_SystemBkpRestrTrace("AdvMonitor: System Backup considered for incremental backup of volumes:" + src);
                        objUtil.Write_Trace("AdvMonitor: System Backup considered for incremental backup of volumes:" + src);
                        EntireMachineBackup.Instance.isEmptyBackupSet = true;
                        // Each known volume gets a fresh folder holding a "<vol>_file1.txt" file
                        // with RESCAN, and is registered with NO_CHANGES. isEmptyBackupSet stays
                        // true only when there are no volumes.
                        if (listofVolAcl.Count > 0)
                        {
                            foreach (string vol in listofVolAcl)
                            {
                                var SrcEmbDir = srcVolumesPath + "\\" + vol;

                                if (!SrcEmbDir.EndsWith("\\")) SrcEmbDir += "\\";
                                if (Directory.Exists(SrcEmbDir))
                                    Util.ForceDeleteDirectory(SrcEmbDir);

                                Util.CreateDirStructure(SrcEmbDir);

                                using (var filestream = File.Open((SrcEmbDir + "\\" + vol + "_file1.txt"), FileMode.Create, System.IO.FileAccess.Write, FileShare.Write))
                                {
                                    using (var twFile = new StreamWriter(filestream, Encoding.Unicode))
                                    {
                                        twFile.WriteLine("RESCAN");
                                    }
                                }

                                EntireMachineBackup.Instance.AddDrive(new EntireMachineBackupDriveInfo { Drive = vol, EnumerationCompleteStatus = EnumerationStatus.NO_CHANGES, SnapshotPath = "", TotalFilesCount = 0 });
                            }
                            EntireMachineBackup.Instance.isEmptyBackupSet = false;
                        }
                        // The incremental backup runs on its own thread and gets the bitmap result
                        // in noBitmapError. This method returns without waiting for it.
                        var sDBBkpThread = new Thread(() => IncrementalEMBBackup(sWorkDir, src, termfile, strAdmStatus, objUtil, globalVolumes, sUsername,IsOnlineBackup, sShadowSessionFile, noBitmapError));
                        sDBBkpThread.Start();

                    }
                    else
                    {
                        objUtil.Write_SystemBkpRestrTrace("AdvMonitor: System Backup considered for Full backup:" + src);
                        objUtil.Write_Trace("AdvMonitor: System Backup considered for Full backup:" + src);
                        EntireMachineBackup.Instance.OperationType = EntireMachineBackupType.FULLACL;
                        // A full backup resets the backup count and deletes both the database and
                        // its zip, so the next run cannot use stale metadata.
                        EntireMachineBackup.Instance.SetBackupCountForCurrentBackup(sUsername, IsOnlineBackup, 0, true); // incementing backup is set as true
                        DeleteDBFile(EntireMachineBackup.Instance.EMBdbZipPath, EntireMachineBackup.Instance.EMBdbPath, dbAclFolderPath);
                    }
                }
                else
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor: System Backup considered for Full backup" + src);
                    objUtil.Write_Trace("AdvMonitor: System Backup considered for Full backup" + src);
                    EntireMachineBackup.Instance.OperationType = EntireMachineBackupType.FULLACL;
                    EntireMachineBackup.Instance.SetBackupCountForCurrentBackup(sUsername, IsOnlineBackup, 0, true); // incementing backup is set as true
                    DeleteDBFile(EntireMachineBackup.Instance.EMBdbZipPath, EntireMachineBackup.Instance.EMBdbPath, dbAclFolderPath);
                }
                // A normal finish returns true only if the last termfile check saw a cancel.
                return bTermFlag;
			}
			catch (Exception ex)
			{

				objUtil.Write_Trace("Error in StartSystemBackup: " + ex.Message.ToString());
				return false;
                
			}
		}

        // Check if enough space available in drive
        public bool IsEnoughSpaceAvailableForDB(string path)
        {
            // Returns false for a null or empty path, and on any exception. A relative path has an
            // empty root, so the DriveInfo call throws and the result is false.
            bool isEnoughSpace = false;
            long minSpace = 1073741824L; // Reserve 1GB

            try
            {
                if (!string.IsNullOrEmpty(path))
                {
                    DriveInfo drv = new DriveInfo(Path.GetPathRoot(path).ToLower());
                    // The free space must be strictly greater than 1 GB. Exactly 1073741824 bytes
                    // counts as not enough.
                    if (drv.TotalFreeSpace > minSpace)
                    {
                        isEnoughSpace = true;
                        objUtil.Write_SystemBkpRestrTrace("IsEnoughSpaceAvailableForDB:YES: Total Free space available in drive:" + drv.Name + " with space:" + drv.TotalFreeSpace.ToString());
                    }
                    else
                        objUtil.Write_SystemBkpRestrTrace("IsEnoughSpaceAvailableForDB:NO: Total Free space available in drive:" + drv.Name + " with space:" + drv.TotalFreeSpace.ToString());
                }
            }
            catch (Exception e)
            {
                objUtil.Write_SystemBkpRestrTrace("Exception in IsEnoughSpaceAvailableForDB:" + e.Message);
            }
            return isEnoughSpace;
        }

		/// <summary>
		/// Unzips the metadata database next to EMBdbPath and opens it through SystemBackupACL.
		/// Returns true only if the unzip succeeds, the file exists afterwards and opening and flag
		/// setup throw nothing.
		/// </summary>
		public bool ValidateDB()
		{
			bool ValidDB = false;
			objUtil.Write_SystemBkpRestrTrace("AdvMonitor: Entered ValidateDB");

			// Unzip the db first
			string tmpDbDir = Path.GetDirectoryName(EntireMachineBackup.Instance.EMBdbPath);
			if (!tmpDbDir.EndsWith("\\")) tmpDbDir = tmpDbDir + "\\";

			try
			{
				EntireMachineBackupProcessManager newObj = new EntireMachineBackupProcessManager();
				// Any unzip exception returns false at once, with no attempt to open an older
				// unzipped copy.
				newObj.DotNetUnZipFile(EntireMachineBackup.Instance.EMBdbZipPath, tmpDbDir, false);
			}
			catch(Exception unzipEx)
			{
				objUtil.Write_SystemBkpRestrTrace("ValidateDB: DotNetUnZipFile failed:" + unzipEx.Message);
				return false;
			}

			// If unzip is success, then verify for the Checksum
			if (File.Exists(EntireMachineBackup.Instance.EMBdbPath))
			{
                SystemBackupACL newDB = null;
				try
				{
					newDB = SystemBackupACL.GetInstance(EntireMachineBackup.Instance.EMBdbPath, EntireMachineBackup.Instance.EnumerationFolderPath);
					newDB.SetInitialFlagsForUpdate();
					newDB.DisposeItems();
					objUtil.Write_SystemBkpRestrTrace("ValidateDB: Validation of DB passed");
					ValidDB = true;
				}
				catch (Exception dbex)
				{
					objUtil.Write_SystemBkpRestrTrace("ValidateDB: Validation of DB failed:" + dbex.Message);
                    // newDB stays null if GetInstance itself threw, so the null check keeps
                    // DisposeItems from being called on nothing.
                    if (newDB != null)
                        newDB.DisposeItems();
				}
			}
			objUtil.Write_SystemBkpRestrTrace("AdvMonitor: Exiting ValidateDB");
			return ValidDB;
		}



		/// <summary>
		/// Runs NtfsReaderSync.exe in PROCESSBITMAPERROR mode against the metadata database and
		/// waits for a status file. Returns false only when that file reports FAILURE and an
		/// accompanying _error.txt exists. FAILURE without that file still returns true.
		/// </summary>
		private bool ProcessDrivesForBitmapError(string ApplicationStartupPath,string source,string termfile, string strAdmStatus, Util objUtil, Dictionary<string, string> volumes, string username, string sSessionlog)
		{
			bool bSuccess = true;
			string NtfsExe = "NtfsReaderSync.exe";
			string NtfsExe_fullpath = ApplicationStartupPath + "\\" + NtfsExe;
			

			string DBPath = EntireMachineBackup.Instance.EMBdbPath;
			string ntfsProcessErrorExeFlag = EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsReaderProcessError.txt";
			// The program folder is trimmed of trailing backslashes and followed by two
			// backslashes and a quote. Under standard Windows argument parsing this yields one
			// trailing backslash and a closing quote, e.g. "C:\App\\" becomes C:\App\.
			string ntfsCmdArgs = "\"" + DBPath + "\" \"" + ApplicationStartupPath.TrimEnd('\\') + "\\\\\" \"" + EntireMachineBackup.Instance.EnumerationFolderPath + "\\\" " + "PROCESSBITMAPERROR";
			string NTFS_Started_Flag = EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsLaunched.txt";
			
			// The error-flag path doubles as the shared status path, so the loop below and the
			// status read use one file.
			EntireMachineBackup.Instance.EMBStatusPath = ntfsProcessErrorExeFlag;

			objUtil.Write_SystemBkpRestrTrace("AdvMonitor:ProcessDrivesForBitmapError Entered");

			Util.CreateDirStructure(EntireMachineBackup.Instance.EnumerationFolderPath);

			var sDBBkpThread = new Thread(() => LaunchDBProcess("\"" + ApplicationStartupPath + "\\NtfsReaderSync.exe\"", ntfsCmdArgs, termfile, strAdmStatus));
			sDBBkpThread.Start();

			// The helper signals that it has started by creating ntfsLaunched.txt. The extra two
			// seconds pass before its process state is checked.
			do
			{
				System.Threading.Thread.Sleep(1000);
			} while (!File.Exists(NTFS_Started_Flag));
			System.Threading.Thread.Sleep(2000);

			while (true)
			{
				// If the helper has exited without writing a status, FAILURE is written on its
				// behalf, so the read below always finds content.
				if ((!Util.IsExeRunning(NtfsExe) && (!File.Exists(EntireMachineBackup.Instance.EMBStatusPath))))
				{
					objUtil.Write_SystemBkpRestrTrace("ProcessNTFSReaderForBitmapError: NTFSReader-ProcessError is not running");
					File.WriteAllText(EntireMachineBackup.Instance.EMBStatusPath, "FAILURE");
					break;
				}
				if (File.Exists(ntfsProcessErrorExeFlag))
				{
					break;
				}
			}
			Util.DeleteFileEx(NTFS_Started_Flag);
			System.Threading.Thread.Sleep(2000);

			String l_strFileContent = string.Empty;
			try
			{
				l_strFileContent = File.ReadAllText(EntireMachineBackup.Instance.EMBStatusPath);
			}
			catch (Exception ex)
			{
				objUtil.Write_SystemBkpRestrTrace("ProcessNTFSReaderForBitmapError: NTFSReader Reading of status failed:" + EntireMachineBackup.Instance.EMBStatusPath + ex.Message);
				System.Threading.Thread.Sleep(5000);
				// The status is read a second time after five seconds. If that also throws, the
				// exception reaches StartSystemBackup's outer catch, which returns false.
				l_strFileContent = File.ReadAllText(EntireMachineBackup.Instance.EMBStatusPath);
			}

			if (l_strFileContent.Contains("FAILURE"))
			{
				objUtil.Write_SystemBkpRestrTrace("ProcessNTFSReaderForBitmapError: Setting Failure in status ");
				if (File.Exists(ntfsProcessErrorExeFlag + "_error.txt"))
				{
					string strError = File.ReadAllText(ntfsProcessErrorExeFlag + "_error.txt");
					// Only a "No Bitmap Data" error is copied to the user's session log. Every
					// error text goes to the trace.
					if (strError.Contains("No Bitmap Data"))
					{
						objUtil.Write_Log(sSessionlog, strError, (int)LogFileStatus.ERROR);
					}
					objUtil.Write_SystemBkpRestrTrace("AdvMonitor:ProcessDrivesForBitmapError:" + strError);
					bSuccess = false;
				}
			}

			objUtil.Write_SystemBkpRestrTrace("AdvMonitor:ProcessDrivesForBitmapError Exited");
			return bSuccess;
		}
	}
}
