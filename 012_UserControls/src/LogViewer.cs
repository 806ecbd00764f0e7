/*
 * Shows a per-user history of logged operations as a list, with the selected entry's summary and
 * details in tabs below it, and lets the user delete entries or copy their log files to a chosen
 * folder. LoadLogs is the entry point: it resolves the paths, converts older text logs into the
 * XML store once, reads the entries newer than the requested number of days and fills the list.
 * Each row keeps its log file path in Tag. Selecting a row loads that file's summary and details,
 * and m_PrevIndex stops the same row from being reloaded. Links in the loaded text set flags in
 * the user profile, deletes update both the XML store and the list, and the tab headers are
 * owner-drawn.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using UserControls.Utility;
using IDComponent.Utility;
using IDComponent.AppResource;
using IDComponent.Log;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
namespace UserControls
{
    public partial class LogViewer : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Static, so every LogViewer shares one value, and each new instance overwrites it from
        /// Util.GetSysFont before its controls are built.
        /// </summary>
        public static string strFontName = "Arial";
        const string IBCOMMON                   = "IBCOMMON";
        /// <summary>
        /// A single tooltip instance is reused for every hover over the list, so only one hint is
        /// visible at a time.
        /// </summary>
        private ToolTip mTooltip = new ToolTip();
        /// <summary>
        /// Starts at (-1,-1) so the first mouse move never equals it and always runs a hit test.
        /// </summary>
        private Point mLastPos = new Point(-1, -1);
        /// <summary>
        /// Set only by LoadLogs and read by DeleteLogItems, so a delete before the first LoadLogs
        /// passes an empty folder to the XML store.
        /// </summary>
        private string m_logFolder              = string.Empty;
        /// <summary>
        /// Log file shown in part after the "View Entire Log" link was inserted;
        /// rtbDetails_LinkClicked opens this path.
        /// </summary>
        private string m_filePath               = string.Empty;
        /// <summary>
        /// Looked up from the resource dictionary in the constructor and passed with each flag read
        /// from or written to the user profile.
        /// </summary>
        string IBWINIDRIVEINI                   = string.Empty;
        string IBACKUPIDRIVE                    = string.Empty;
        /// <summary>
        /// Index of the row whose tabs are currently shown, or -1 when none is, so reselecting the
        /// same row does not reread its file.
        /// </summary>
        int m_PrevIndex                         = -1;
        public LogViewer()
        {
            // Runs before InitializeComponent; the designer code names its fonts explicitly.
            strFontName = Util.GetSysFont();
            InitializeComponent();
            // Must follow InitializeComponent, because it uses listViewLogs, Menu_Logs and
            // imgListLogs, which the designer creates.
            InitializeListView();
            this.tcLogs_LV.DrawMode               = TabDrawMode.OwnerDrawFixed;
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
        }

        /// <summary>
        /// Set the AppPath and Exe Path
        /// </summary>
        private void InitializePath()
        {
            // A failure is only traced, which can leave AppPath or ExePath null for LoadLogs.
            try
            {
                this.AppPath            = Util.GetLocalPath();
                // Makes sure a separator is present before folder names are appended; a path
                // ending in Data becomes Data\.
                if (!this.AppPath.EndsWith("\\"))
                {
                    this.AppPath += "\\";
                }
                this.ExePath            = System.Windows.Forms.Application.StartupPath + "\\"; ;
            }
            catch (Exception ex)
            {
                Write_Trace("InitializePath: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets up the list view. Rows select whole lines without checkboxes. It adds five
        /// positional text columns and a clickable image column with a fixed width that deletes
        /// rows. The logs context menu and the operation icons are attached, then localized header
        /// text is applied.
        /// </summary>
        private void InitializeListView()
        {
            try
            {
                // Hooked here rather than in the designer, because the event belongs to the inner
                // list view that ListViewControl exposes.
                listViewLogs.m_ListViewControl.SelectedIndexChanged += listViewLogs_SelectedIndexChanged;
                listViewLogs.m_ListViewControl.CheckBoxes = false;
                listViewLogs.m_ListViewControl.FullRowSelect = true;
                listViewLogs.PropagateItemDrawEvent = true;

                Image imgDelete         = global::UserControls.Properties.Resources.Remove;
                ListViewExtender extender       = new ListViewExtender(listViewLogs);
                // The image column sits at the LOGDELETE header position and is drawn even when a
                // row has no value, so every row shows the remove icon.
                ListViewImageColumn deleteColumn        = new ListViewImageColumn((int)ListViewConstants.e_HeaderItems.LOGDELETE, imgDelete);
                deleteColumn.Click              += deleteColumn_Click;
                deleteColumn.FixedWidth         = true;
                deleteColumn.DrawIfEmpty        = true;

                //====================================================================================
                // Initialize listview with header sizes
                //====================================================================================
                listViewLogs.m_ListViewControl.Columns.Clear();
                String headerOperation = LocalizationUtility.GetLocalizationString("LV_OPERATION");
                // Each Tag holds a type name string matching the kind of value shown in that
                // column. Header text stays blank here and is set later by RerenderWindow.
                ColumnHeader operation = new ColumnHeader()
                {
                    Width = 280,
                    Tag = "string"
                };
                listViewLogs.m_ListViewControl.Columns.Add(operation);

                String headerDateTime = LocalizationUtility.GetLocalizationString("LV_DTTIME");
                ColumnHeader datetime = new ColumnHeader()
                {
                    Width = 280,
                    Tag = "DateTime"
                };
                listViewLogs.m_ListViewControl.Columns.Add(datetime);

                String headerDuration = LocalizationUtility.GetLocalizationString("LV_DURATION");
                ColumnHeader duration = new ColumnHeader()
                {
                    Width = 250,
                    Tag = "TimeSpan"
                };
                listViewLogs.m_ListViewControl.Columns.Add(duration);

                String headerStatus = LocalizationUtility.GetLocalizationString("LV_STATUS");
                ColumnHeader status = new ColumnHeader()
                {
                    Width = 200,
                    Tag = "string"
                };
                listViewLogs.m_ListViewControl.Columns.Add(status);

                
                String headerNoOfFiles = LocalizationUtility.GetLocalizationString("LV_FILES");
                ColumnHeader col_NoOfFiles = new ColumnHeader()
                {
                    Width = 80,
                    Tag = "long"
                };
                listViewLogs.m_ListViewControl.Columns.Add(col_NoOfFiles);

                // Added after the five text columns, so it follows them in the header order.
                extender.AddColumn(deleteColumn);

                listViewLogs.ContextMenuStrip   = this.Menu_Logs;
                listViewLogs.m_ListViewControl.SmallImageList = this.imgListLogs;
                RerenderWindow();
            }
            catch (Exception ex)
            {
                Write_Trace("Error in 'InitializeListView'" + ex.Message);
            }
            
        }

        /// <summary>
        /// Reapplies localized text to the headers, the two rich text boxes and the context menu.
        /// The headers are set by position, so columns 0 to 4 must keep the order used in
        /// InitializeListView.
        /// </summary>
        public void RerenderWindow()
        {
            // Guards the fixed indexes below, so fewer than five columns leaves the headers
            // untouched instead of throwing.
            if (listViewLogs.m_ListViewControl.Columns.Count >= 5)
            {
                try
                {
                    listViewLogs.m_ListViewControl.Columns[0].Text = LocalizationUtility.GetLocalizedMessage("LV_OPERATION");
                    listViewLogs.m_ListViewControl.Columns[1].Text = LocalizationUtility.GetLocalizedMessage("LV_DTTIME");
                    listViewLogs.m_ListViewControl.Columns[2].Text = LocalizationUtility.GetLocalizedMessage("LV_DURATION");  
                    listViewLogs.m_ListViewControl.Columns[3].Text = LocalizationUtility.GetLocalizedMessage("LV_STATUS");
                    listViewLogs.m_ListViewControl.Columns[4].Text = LocalizationUtility.GetLocalizedMessage("LV_FILES");    
                }
                catch { }
            }

            if (rtbDetails != null)
            {
                rtbDetails.RerenderControl();
            }

            if (rtbSummary != null)
            {
                rtbSummary.RerenderControl();
            }

            LocalizationUtility.RenderContextMenuControls(Menu_Logs);
        }

        /// <summary>
        /// Shows a short hint naming the action of the cell under the pointer. The hint lasts 5000
        /// ms and appears 20 pixels above the pointer. Subitem LOGDELETE is labelled Delete and
        /// subitem 6 is labelled Archive; any other cell gets an empty hint.
        /// </summary>
        private void m_ListViewControl_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = listViewLogs.m_ListViewControl.HitTest(e.X, e.Y);
            // Mouse moved onto a different spot, do new hittesting.
            if (mLastPos != e.Location)
            {

                // Away from any cell, the tooltip text for the list is cleared so no old hint
                // lingers.
                if (info.Item != null && info.SubItem != null)
                {
                    int iColumn_Index = info.Item.SubItems.IndexOf(info.SubItem);
                    string strColumnName;
                    switch (iColumn_Index)
                    {
                        case 6:
                            strColumnName = "Archive";
                            break;
                        case (int)ListViewConstants.e_HeaderItems.LOGDELETE:
                            strColumnName = "Delete";
                            break;
                        default:
                            strColumnName = string.Empty;
                            break;
                    }
                    mTooltip.Show(strColumnName, info.Item.ListView, e.X, e.Y - 20, 5000);
                }
                else
                {
                    mTooltip.SetToolTip(listViewLogs.m_ListViewControl, string.Empty);
                }
            }
            // Updated on every move, so a hit test only runs when the pointer has moved since the
            // last event.
            mLastPos = e.Location;
        }

        #region Properties
        public string AppPath { get; set; }

        public string ExePath { get; set; }

        public string UserName { get; set; }
        #endregion

        /// <summary>
        /// Reloads the list with entries dated from midnight a given number of days before today
        /// onward. With days = 7 the cutoff is the start of the day seven days back, whatever the
        /// current time. The first row is then selected, which fills the tabs; if there are no
        /// rows, the watermark is shown instead.
        /// </summary>
        public void LoadLogs(int days)
        {
            // Paths are resolved again on each load, so AppPath and ExePath are always recomputed
            // before they are used below.
            InitializePath();
            Util obj_Util   = new Util(AppPath, ExePath);
            try
            {
                string strWinidriveIni  = string.Empty;
                obj_Util.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "OldLogLoaded", ref strWinidriveIni);
                // The OldLogLoaded profile flag is "1" once the conversion has run, so older text
                // logs are converted at most once per profile.
                if (strWinidriveIni != "1")
                {
                    CreateOldLogsXML();
                }
                m_logFolder = this.AppPath + IBCOMMON + "\\" + Util.CurrentUser(AppPath)  + @"\Session\LOGXML\";
                listViewLogs.m_ListViewControl.Items.Clear();
                // Reset so that selecting row 0 after the reload always refreshes the tabs, even
                // if row 0 was shown before.
                m_PrevIndex = -1;
                if (Directory.Exists(m_logFolder))
                {
                    DataTable table = LogManager.Instance.GetLogDetails(m_logFolder, DateTime.Now.Date.Subtract(new TimeSpan(days,0,0,0,0)));
                    // Rows come back newest first, and each row's item array is copied into list
                    // columns by position, so the table's column order must match the list's.
                    DataRow[] rows  =  table.Select(string.Empty, "DateTime DESC");   //ORDER BY DateTime DESC   
                    
                    foreach (DataRow row in rows)
                    {
                        string[] lvListViewData = new string[listViewLogs.m_ListViewControl.Columns.Count];
                        object[] ItemArray = row.ItemArray;
                        // Stops one short of the column count, so the last column is filled with
                        // no text.
                        for (int i = 0; i < listViewLogs.m_ListViewControl.Columns.Count - 1; i++)
                        {
                            if (i == (int)ListViewConstants.e_HeaderItems.LOGDATETIME)
                            {
                                // An entry with no timestamp gets the current time, so it is never
                                // left blank in the date column.
                                if (string.IsNullOrEmpty(ItemArray[i].ToString()))
                                {
                                    lvListViewData[i] = DateTime.Now.ToString();
                                }
                                else
                                {
                                    lvListViewData[i] = ItemArray[i].ToString().Trim();
                                }
                            }
                            else
                            {
                                lvListViewData[i] = ItemArray[i].ToString().Trim();
                            }
                        }
                        
                        int iImgIndex   = 0;
                        if(row["OperationIndex"] != null && row["OperationIndex"] != DBNull.Value)
                        {
                            // A missing or non-numeric OperationIndex leaves the image index at 0,
                            // since TryParse writes 0 when it fails.
                            Int32.TryParse(row["OperationIndex"].ToString(),out iImgIndex);
                        }
                        
                        ListViewItem lvItem = new ListViewItem(lvListViewData, iImgIndex);
                        if (row["LogFilePath"] != null)
                        {
                            // The log file path in Tag is what selection, archive and the XML
                            // delete work from.
                            lvItem.Tag = row["LogFilePath"].ToString();
                        }
                        ListViewItem lvItemAdded= listViewLogs.m_ListViewControl.Items.Add(lvItem);
                        // Appends one empty subitem after the row's text columns.
                        lvItemAdded.SubItems.Add("");
                    }
                }

                if ((listViewLogs.m_ListViewControl.Items.Count) > 0)
                {
                    // Selecting the first row raises SelectedIndexChanged, which loads that
                    // entry's summary and details.
                    listViewLogs.m_ListViewControl.Items[0].Selected = true;
                    splitContainer4.Panel2Collapsed = false;
                    lbl_WaterMarkNoItemsFound.Hide();
                }
                else
                {
                    lbl_WaterMarkNoItemsFound.Show();
                    // With no rows, the Details tab is removed and the summary is emptied, so no
                    // text from an earlier load remains.
                    tcLogs_LV.TabPages.Remove(tpDetails_LV);
                    rtbSummary.Clear();
                }
                // Sorts by the date column, newest first, after all rows are in.
                listViewLogs.Sort(listViewLogs.m_ListViewControl.Columns[1], SortOrder.Descending);
            }catch(Exception ex)
            {
                Write_Trace("Error in LoadLogs : " + ex.ToString());
            }
        }

        /// <summary>
        /// Only a left click acts. It runs the same confirm-and-delete path as the menu, so it
        /// removes every selected row, not only the clicked one.
        /// </summary>
        private void deleteColumn_Click(object sender, ListViewColumnMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                tsmnuDeleteSelectedLogs_Click(sender, e);
            }
        }

        private void saveColumn_Click(object sender, ListViewColumnMouseEventArgs e)
        {
            // Proceeds only when the clicked row has a non-empty path in Tag and a subitem was
            // hit.
            if (e.Item != null && e.Item.Tag != null && !string.IsNullOrEmpty(e.Item.Tag.ToString()) && e.SubItem != null)
            {
                tsmnuArchiveLog_Click(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds the tabs for the selected row. Both tabs are removed and then added back only
        /// when there is content for them. Summary text comes from the log's summary section.
        /// Details come from the whole file or its details section, or from a partial read followed
        /// by a link when the file is large.
        /// </summary>
        private void listViewLogs_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            try
            {
                // With nothing selected, for example while the selection moves between rows, the
                // cached index is cleared, so whichever row is selected next is loaded.
                if ((listViewLogs.m_ListViewControl.Items.Count == 0) || (listViewLogs.m_ListViewControl.SelectedItems.Count == 0) || (listViewLogs.m_ListViewControl.SelectedItems[0] == null ))
                {
                    m_PrevIndex = -1;
                }

                if ((listViewLogs.m_ListViewControl.SelectedItems.Count <= 0) || (listViewLogs.m_ListViewControl.SelectedItems[0] == null) || (listViewLogs.m_ListViewControl.SelectedItems[0].Tag == null))
                {
                    return;
                }

                string strLogFilePath = listViewLogs.m_ListViewControl.SelectedItems[0].Tag.ToString();

                // Reselecting the row already on display does nothing, so the file is not read
                // again.
                if (listViewLogs.m_ListViewControl.SelectedIndices[0] == m_PrevIndex)
                {
                    return;
                }

                if (tpSummary_LV != null && this.tcLogs_LV.TabPages.Contains(tpSummary_LV))
                {
                    this.tcLogs_LV.TabPages.Remove(tpSummary_LV);
                }
                this.tcLogs_LV.TabPages.Remove(tpDetails_LV);

                rtbSummary.Text = string.Empty;            

                listViewLogs.m_ListViewControl.Focus();

                string strSummary = "";
                if (!string.IsNullOrEmpty(strLogFilePath))
                {
                    // If reading the summary throws, an empty Details tab is shown and strSummary
                    // stays empty, which then removes the Summary tab.
                    try
                    {
                        strSummary = LogManager.Instance.GetLogSummarySection(strLogFilePath).Trim();
                    }
                    catch
                    {
                        this.tcLogs_LV.TabPages.Add(tpDetails_LV);
                        rtbDetails.Text = "";
                    }
                    
                    if (string.IsNullOrEmpty(strSummary))
                    {
                        this.tcLogs_LV.TabPages.Remove(tpSummary_LV);
                        
                    }
                    else
                    {
                        if (!this.tcLogs_LV.TabPages.Contains(tpSummary_LV))
                        {
                            // The tab title is localized each time the tab is added back.
                            this.tpSummary_LV.Text = LocalizationUtility.GetLocalizedMessage("TPSUMMARY_LV");
                            this.tcLogs_LV.TabPages.Add(tpSummary_LV);
                        }
                        AddLinksToSummary(strSummary);
                        rtbSummary.Text = strSummary;
                        
                    }
                    if (File.Exists(strLogFilePath))
                    {
                        FileInfo fileInfo = new FileInfo(strLogFilePath);
                        // 512000 bytes is 500 KB. Files below that size are loaded in full; larger
                        // ones go through the partial read below.
                        if (fileInfo.Length < 512000)
                        {
                            // Paths under OldLogFiles are the plain text logs moved there by
                            // CreateOldLogsXML. They are read whole, since they have no sections
                            // to look up.
                            if (!strLogFilePath.Contains("OldLogFiles"))
                            {
                                string strDetails = LogManager.Instance.GetLogDetailsSection(strLogFilePath);
                                if (!string.IsNullOrEmpty(strDetails))
                                {
                                    this.tcLogs_LV.TabPages.Add(tpDetails_LV);
                                    this.rtbDetails.Text = strDetails.Trim();
                                }
                            }
                            else
                            {
                                StreamReader objReader  = new StreamReader(strLogFilePath);
                                string strDetails       = objReader.ReadToEnd();
                                objReader.Close();
                                this.tcLogs_LV.TabPages.Add(tpDetails_LV);
                                this.rtbDetails.Text = strDetails.Trim();
                            }
                        }
                        else
                        {
                            Util utilObj = new Util ("", "");
                            // For large files only part of the log is read, using the separator
                            // and the two size arguments passed here.
                            string strDetails = utilObj.ReadLogFile(strLogFilePath, '\n', (102400), 2);
                            if (strDetails.Length > 1)
                            {
                                // Everything from the last summary marker onward is dropped,
                                // because the summary already has its own tab, and the details
                                // marker is relabelled.
                                int index = strDetails.LastIndexOf("[SUMMARY:]");
                                if (index >= 0)
                                {
                                    strDetails = strDetails.Remove(index);
                                }
                                if (strDetails.Contains("[DETAILS:]"))
                                {
                                    strDetails = strDetails.Replace("[DETAILS:]", "[FILES]");
                                }
                                this.tcLogs_LV.TabPages.Add(tpDetails_LV);
                                rtbDetails.Clear();
                                // The text is written through SelectedText, so the link inserted
                                // next is placed after it.
                                rtbDetails.SelectedText = strDetails.TrimStart(new char[] { }) + Environment.NewLine;
                                rtbDetails.InsertLink("View Entire Log");
                                // Stored for rtbDetails_LinkClicked, which opens this file when
                                // the link is clicked.
                                m_filePath = strLogFilePath;
                            }
                            else
                            {
                                this.rtbDetails.SelectedText    = "No items found";
                            }
                        }
                    }
                    // Recorded only after a non-empty path was processed, so a row with an empty
                    // path is looked at again on its next selection.
                    m_PrevIndex     = listViewLogs.m_ListViewControl.SelectedIndices[0];
                }
            }catch(Exception ex)
            {
                Util obj_Util   = new Util(AppPath, ExePath);
                Write_Trace("Error in listViewLogs_SelectedIndexChanged : " + ex.Message);
            }
        }

        /// <summary>
        /// Rewrites the summary box with clickable links for two known messages. When the
        /// excluded-files message is present, its trailing instruction is removed, the text is
        /// split just after the shorter sentence, and an excluded-files link is placed between the
        /// two parts. The cut-off message gets an edit link, whether it stands alone or follows the
        /// split.
        /// </summary>
        private void AddLinksToSummary(string strSummary)
        {
            string strSummaryRemaining  = string.Empty;
            try
            {
                
                rtbSummary.Clear();
                rtbSummary.Text         = string.Empty;
                if (strSummary.Contains("Some of the files / folders you have chosen may have been excluded from backup. This means that the backup of these particular files / folders will not take place. To view the list of the excluded files / folders, select the 'Preferences' from System Tray."))
                {
                    strSummary = strSummary.Replace("Some of the files / folders you have chosen may have been excluded from backup. This means that the backup of these particular files / folders will not take place. To view the list of the excluded files / folders, select the 'Preferences' from System Tray.",
                                                   "Some of the files / folders you have chosen may have been excluded from backup. This means that the backup of these particular files / folders will not take place.");
                    // Moves past the sentence and one more character, so the remaining text starts
                    // after the separator that follows it.
                    int index               = strSummary.IndexOf("Some of the files / folders you have chosen may have been excluded from backup. This means that the backup of these particular files / folders will not take place.") + "Some of the files / folders you have chosen may have been excluded from backup. This means that the backup of these particular files / folders will not take place.".Length + 1;
                    if (index != -1 && index < strSummary.Length)
                    {
                        strSummaryRemaining = strSummary.Substring(index);
                        strSummary          = strSummary.Remove(index);
                    }
                    rtbSummary.SelectedText = strSummary + Environment.NewLine;
                    rtbSummary.InsertLink("Click here to view excluded files / folders.");

                    // Two line breaks keep the link apart from any remaining text.
                    rtbSummary.SelectedText  = Environment.NewLine + Environment.NewLine;
                    strSummaryRemaining      = strSummaryRemaining.Trim();
                    if (!string.IsNullOrEmpty(strSummaryRemaining))
                    {
                        if (strSummaryRemaining.Contains("Operation aborted due to scheduled backup cut-off time : "))
                        {
                            rtbSummary.SelectedText = strSummaryRemaining;
                            rtbSummary.SelectedText = Environment.NewLine;
                            rtbSummary.InsertLink("Click here to edit the cut-off time.");
                        }
                        else
                        {
                            rtbSummary.SelectedText = Environment.NewLine + strSummaryRemaining;
                        }
                    }
                }
                else if (strSummary.Contains("Operation aborted due to scheduled backup cut-off time : "))
                {
                    // Null characters at either end are removed before the text is shown, so the
                    // end-of-line check below looks at the real last character.
                    strSummary     = strSummary.Trim(new char[] { '\0' });
                    rtbSummary.SelectedText = strSummary;
                    // A break is added only when the text does not already end with a newline, so
                    // the link always starts on its own line.
                    if (!strSummary.EndsWith("\n"))
                    {
                        rtbSummary.SelectedText = Environment.NewLine;
                    }
                    rtbSummary.InsertLink("Click here to edit the cut-off time.");
                }

            }
            catch (Exception ex)
            {
                Util obj_Util = new Util(AppPath, ExePath);
                Write_Trace("Error in AddLinksToSummary : " + ex.Message);
            }
            
        }

        #region Save and Delete

        /// <summary>
        /// Asks for confirmation before deleting the selected rows. The empty-list check afterwards
        /// runs whatever the answer, so the watermark and the cleared tabs appear whenever no rows
        /// are left.
        /// </summary>
        private void tsmnuDeleteSelectedLogs_Click(object sender, EventArgs e)
        {
                
            try
            {
                if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_DELETESELECTED"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    // Copies the selection first, so removing items from the list does not change
                    // the sequence being walked.
                    List<ListViewItem> items = listViewLogs.m_ListViewControl.SelectedItems.Cast<ListViewItem>().ToList();
                    this.DeleteLogItems(items);
                }

                if ((listViewLogs.m_ListViewControl.Items.Count) == 0)
                {
                    lbl_WaterMarkNoItemsFound.Show();
                    tcLogs_LV.TabPages.Remove(tpDetails_LV);
                    rtbSummary.Clear();
                    m_PrevIndex = -1;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("Error in 'tsmnuDeleteSelectedLogs_Click'" + ex.Message);
            }
        }

        private void tsmnuDeleteAllLogs_Click(object sender, EventArgs e)
        {
            try
            {
                // Once confirmed, every row is deleted and the empty-list state is shown, even if
                // some deletes failed to remove their rows.
                if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_DELETE_ALLITEMS"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    List<ListViewItem> items = listViewLogs.m_ListViewControl.Items.Cast<ListViewItem>().ToList();
                    this.DeleteLogItems(items);
                    lbl_WaterMarkNoItemsFound.Show();
                    tcLogs_LV.TabPages.Remove(tpDetails_LV);
                    rtbSummary.Clear();
                    m_PrevIndex = -1;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("Error in 'tsmnuDeleteAllLogs_Click'" + ex.Message);
            }
        }

        /// <summary>
        /// Each item is deleted from the XML store in the log folder before it is removed from the
        /// list, so an item whose store delete throws stays visible. An exception stops the loop,
        /// leaving the later items in place.
        /// </summary>
        private void DeleteLogItems(List<ListViewItem> items)
        {
            try
            {
                foreach (ListViewItem item in items)
                {
                    if (item != null)
                    {
                        LogManager.Instance.DeleteFromXMLFile(m_logFolder, item);
                        listViewLogs.m_ListViewControl.Items.Remove(item);
                    }
                }

                if ((listViewLogs.m_ListViewControl.Items.Count) > 0)
                {
                    // Selecting the first row refreshes the tabs. m_PrevIndex is reset here,
                    // so the refresh is not skipped when index 0 matches the old index.
                    m_PrevIndex = -1;
                    listViewLogs.m_ListViewControl.Items[0].Selected = true;
                }
                else
                {
                    // No rows remain, so the Details tab and the summary are cleared.
                    tcLogs_LV.TabPages.Remove(tpDetails_LV);
                    rtbSummary.Clear();
                }

            }
            catch (Exception ex)
            {
                
                Write_Trace(" Error in DeleteLogItems : " + ex.Message);
            }
        }
        
        /// <summary>
        /// Copies each selected row's log file into a folder chosen by the user, keeping its file
        /// name. A folder without write access gets a permission message and nothing is copied.
        /// Rows whose Tag is empty are skipped.
        /// </summary>
        private void tsmnuArchiveLog_Click(object sender, EventArgs e)
        {
            

            try
            {
                LocalFolderBrowseDialog fDialog     = new LocalFolderBrowseDialog();
                fDialog.Caption                     = LocalizationUtility.GetLocalizedMessage("MSG_SELFOL_ARCHIVE");
                if (fDialog.ShowDialog() == DialogResult.OK)
                {
                    Util utilObj                    = new Util(AppPath, ExePath);
                    if (utilObj.ChkforWriteAccess_Folder(fDialog.SelectedFolder))
                    {
                        string strSaveFolder        = fDialog.SelectedFolder;
                        List<ListViewItem> items    = listViewLogs.m_ListViewControl.SelectedItems.Cast<ListViewItem>().ToList();
                        foreach (ListViewItem item in items)
                        {
                            if (item != null && item.Tag != null && !string.IsNullOrEmpty(item.Tag.ToString()))
                            {
                                string strFilePath  = item.Tag.ToString();
                                string fileName     = Path.GetFileName(strFilePath);
                                // The target is built by joining the chosen folder and the source
                                // file name with a backslash.
                                LogManager.Instance.CopyLogFile(strFilePath, strSaveFolder + "\\" + fileName);
                            }
                        }
                    }
                    else
                    {
                        MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), fDialog.SelectedFolder), string.Empty, MessageBoxFormButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                Write_Trace("Error in 'tsmnuArchiveLog_Click'" + ex.Message);
            }
            
        }
        #endregion

        private void RichTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void RichTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// On load, selects the first row if there is one and makes the inner list view the active
        /// control, so keyboard input goes to it.
        /// </summary>
        private void listViewLogs_Load(object sender, EventArgs e)
        {
            try
            {
                if (listViewLogs.m_ListViewControl.Items.Count > 0)
                {
                    listViewLogs.m_ListViewControl.Items[0].Selected    = true;
                    listViewLogs.ActiveControl                          = this.listViewLogs.m_ListViewControl;
                }
            }
            catch{}
        }

        /// <summary>
        /// Each time visibility changes, focus returns to the list when it has rows.
        /// </summary>
        public void LogViewer_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (listViewLogs.m_ListViewControl.Items.Count > 0)
                {
                    listViewLogs.ActiveControl      = this.listViewLogs.m_ListViewControl;
                }
            }
            catch { }
        }
        /// <summary>
        /// Opens the partly shown log in Notepad, but only when a path was stored and the file
        /// still exists; any failure to start it is ignored.
        /// </summary>
        private void rtbDetails_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                if (m_filePath != "" && File.Exists(m_filePath))
                {
                    Process.Start("notepad.exe", m_filePath);
                }
            }
            catch { }
        }

        

        /// <summary>
        /// Creates a new Util from the current paths for each message, and ignores any failure, so
        /// tracing never throws back into the handler that called it.
        /// </summary>
        public void Write_Trace(string str)
        {
            try
            {
                Util obj_Util = new Util(AppPath, ExePath);
                obj_Util.Write_Trace(str);
            }
            catch { }
        }

        /// <summary>
        /// With no rows selected, the menu does not open, so "Remove all items" can only be reached
        /// while a row is selected.
        /// </summary>
        private void Menu_Logs_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (listViewLogs.m_ListViewControl.SelectedItems.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Owner-draws the tab strip. The page area under the headers is filled with near-white,
        /// and the selected title is drawn in bold italic. An unselected header's fill rectangle is
        /// grown 4 pixels up and left and 6 pixels wider and taller: bounds (10,2,60,18) become
        /// (6,-2,66,24). The strip to the right of the last tab is then filled, so the default
        /// header background does not show there.
        /// </summary>
        private void tcLogs_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
                Rectangle tabHeaderBounds;
                Font entryFont;
                Brush brush                         = new SolidBrush(Color.FromArgb(251, 251, 251));//BackColor
                Brush forecolor                     = new SolidBrush(Color.Black);

                Rectangle pageBounds                = this.tcLogs_LV.ClientRectangle;
                // The fill starts below the header row and runs 50 pixels past the client width,
                // so the whole page area is covered.
                Rectangle grayRect                  = new Rectangle(pageBounds.Left + 2, this.tcLogs_LV.ClientRectangle.Top + e.Bounds.Height + 6, this.tcLogs_LV.ClientSize.Width + 50, this.tcLogs_LV.ClientRectangle.Height - e.Bounds.Height - 7);
                e.Graphics.FillRectangle(brush, grayRect);
                
                try
               {
                  if (e.Index == this.tcLogs_LV.SelectedIndex)
                   {//selected tab
                        entryFont           = new Font(e.Font, FontStyle.Bold | FontStyle.Italic);
                        tabHeaderBounds     = e.Bounds;
                   }
                  else
                  {
                        entryFont           = e.Font;
                        Rectangle tempRect  = e.Bounds;
                        tabHeaderBounds     = new Rectangle(tempRect.X - 4, e.Bounds.Y - 4, e.Bounds.Width + 6, e.Bounds.Height + 6);
                  }

                string entryName        = tcLogs_LV.TabPages[e.Index].Text;
                StringFormat entryFormat = new StringFormat();
                entryFormat.Alignment   = StringAlignment.Center;

                e.Graphics.FillRectangle(brush, tabHeaderBounds);

                Rectangle rect          = e.Bounds;
                // Titles are centred and moved 4 pixels down within their header bounds.
                rect                    = new Rectangle(rect.X, rect.Y + 4, rect.Width, rect.Height);
                e.Graphics.DrawString(entryName, entryFont, forecolor, rect, entryFormat);
                // The page colour is set again on each draw, so it matches the painted header
                // area.
                tcLogs_LV.TabPages[e.Index].BackColor = Color.FromArgb(251, 251, 251);
                entryFormat.Dispose();
                if (e.Index == this.tcLogs_LV.SelectedIndex)
                {
                    entryFont.Dispose();
                    brush.Dispose();
                }
                else
                {
                    brush.Dispose();
                    forecolor.Dispose();
                    
                }
                SolidBrush brush1       = new SolidBrush(Color.FromArgb(251, 251, 251));
                // Uses the last tab's rectangle, so the fill starts where the headers end and
                // reaches the control's right edge.
                Rectangle tabRect       = this.tcLogs_LV.GetTabRect(this.tcLogs_LV.TabPages.Count - 1);
                Rectangle rect1         = new Rectangle();
                rect1.Location          = new Point(tabRect.Right, 0);
                rect1.Size              = new Size(this.tcLogs_LV.Right - rect1.Left, tabRect.Height + 2);
                  e.Graphics.FillRectangle(brush1, rect1);
                }
                catch { }
        }

        /// <summary>
        /// Invalidates the tab control and its children, so the owner-drawn headers and page fill
        /// are repainted at the new size.
        /// </summary>
        private void tcLogs_Resize(object sender, EventArgs e)
        {
            try
            {
                this.tcLogs_LV.Invalidate(true);
            }
            catch { }
        }

        private void splitContainer4_Panel2_Resize(object sender, EventArgs e)
        {
            try
            {
                this.tcLogs_LV.Invalidate(true);
            }
            catch { }
        }


        private void LogViewer_Resize(object sender, EventArgs e)
        {
            this.tcLogs_LV.Invalidate(true);
        }

        /// <summary>
        /// 1. Modfies the older log file names and copies them to XML file .
        /// 2. Moves the modified .txt files to IBCOMMON\Session\OldLogFiles\
        /// 3. Sets the IBCOMMON.ini flag "OldLogLoaded" = 1 inside the [IBWINIDRIVE.INI] section to avoid 
        ///     doing this upgrade again.
        /// 4. This behavior is seen to occur for the first 50 log files (based on the creation time) in the 
        ///     system . the remaining log files523- 50 = 473 ) are not modified.
        /// </summary>
        private void CreateOldLogsXML()
        {
            // Any file whose name or move fails is skipped silently. The OldLogLoaded flag is
            // still set afterwards, so the conversion is not tried again.
            Util utilObj = new Util(AppPath, ExePath);
            try
            {
                List<FileInfo> logList = new List<FileInfo>();
                Util.CreateDirStructure(AppPath + IBCOMMON + "\\" + "Session" + "\\" + "OldLogFiles" +"\\");
                try
                {
                    var directoryInfo = new DirectoryInfo(AppPath + IBCOMMON + "\\" + "Session\\");
                    // Only the 50 newest files in the Session folder, by creation time, are
                    // considered; a failed listing leaves the list empty.
                    logList = (from f in directoryInfo.GetFiles() orderby f.CreationTime descending select f).Take(50).ToList();
                }
                catch { }

                foreach (FileInfo logInfo in logList)
                {
                    string strCreationTime = string.Empty;
                    try
                    {
                        // Names are split on spaces: the first part is the operation, and the next
                        // two parts, joined by two spaces with .txt removed, must match MM-dd-yyyy
                        // HH-mm-ss. A name with fewer than three parts throws and is skipped.
                        string[] splitStrings = logInfo.Name.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        strCreationTime = splitStrings[1] + "  " + splitStrings[2].Replace(".txt", string.Empty);
                        string strStatus = string.Empty;
                        Util.CreateXMLTimeStampFile(strCreationTime, ref strStatus);
                        DateTime startTime = DateTime.ParseExact(strCreationTime, "MM-dd-yyyy  HH-mm-ss", CultureInfo.InvariantCulture);
                        // "Schedule" becomes schbackup. Only backup, restore and schbackup,
                        // compared in lower case, are written to the XML store and moved; any
                        // other file stays where it is.
                        string strOperation = splitStrings[0].Equals("Schedule") ? "schbackup" : splitStrings[0];
                        if (strOperation.ToLower().Equals("backup") || strOperation.ToLower().Equals("restore") || strOperation.ToLower().Equals("schbackup"))
                        { 
                            
                            utilObj.WriteToXMLFile(startTime, startTime, str_Summary: string.Empty, strTimeStamp: strCreationTime, iImgIndex: -2, llUploadSelSize: 0, llUploadSelItems: 0, llUploadAvailSize: 0, llUploadAvailItems: 0, strActionMsg: strOperation, DataRecvdType: "string", archivecleanupCompleted: false);
                            File.Move(logInfo.FullName, AppPath + IBCOMMON + "\\" + "Session" + "\\" + "OldLogFiles" + "\\" + logInfo.Name);

                        }
                    }
                    catch { }
                }
                utilObj.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "OldLogLoaded", "1");
            }catch(Exception ex)
            {
                Write_Trace("Error in 'CreateOldLogsXML'" + ex.Message);
            }
        }

        /// <summary>
        /// Handles the two summary links. If no Preferences window is found by its title, the tray
        /// program is started when its executable exists. The link text, trimmed, then decides
        /// which profile flag is set. The texts compared here must match the ones AddLinksToSummary
        /// inserts exactly.
        /// </summary>
        private void rtbSummary_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            string strSchFileData   = string.Empty;
            string strSchResourceTag = ResourceDictionary.Resources.GetResource("schDataFile");
            try
            {
                Util utilObj = new Util(AppPath, ExePath);
                int iWndHnd = UtilDeclare.FindWindow(null, Util.ProductName + " Preferences");
                //For Preferences Window signal tray, if Preferences not launched
                //Starting Tray will always do signal if required
                string TrayName     = ResourceDictionary.Resources.GetResource("StrTrayExeName");
                if (iWndHnd == 0 && File.Exists(ExePath + TrayName))
                {
                    Process.Start(ExePath + TrayName);
                }
                if (e.LinkText.Trim() == "Click here to view excluded files / folders.")
                {
                    #region Signal For ExcludedFiles List
                    // Sets WM_PREF_EXCL to "1" in the profile; nothing else is done here.
                    utilObj.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "WM_PREF_EXCL", "1");
                    #endregion
                }
                else if (e.LinkText.Trim() == "Click here to edit the cut-off time.")
                {
                    #region Launch Scheduler
                    bool bSchFileRead   = utilObj.Read_File(AppPath + IBCOMMON + "\\", strSchResourceTag, ref strSchFileData);
                    //If the schedule file exists and holds schedule jobs
                    if (bSchFileRead)
                    {
                        // The schedule data must be longer than 10 characters and contain
                        // bksetname=, compared in lower case, before WM_MNGALLSCH is set.
                        // Otherwise the no-scheduled-jobs message is shown, as it is when the file
                        // cannot be read.
                        if (strSchFileData.Length > 10 && strSchFileData.ToLower().Contains("bksetname="))
                        {
                            utilObj.WriteUserProfile(AppPath + IBCOMMON +"\\\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "WM_MNGALLSCH", "1");
                        }
                        else
                        {
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS"), string.Empty, MessageBoxFormButtons.OK);
                        }
                    }
                    else
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS"), string.Empty, MessageBoxFormButtons.OK);
                    }
                    #endregion
                }
            }catch(Exception ex)
            {
                Write_Trace("rtbSummary_LinkClicked: " + ex.Message);
            }
        }

    }
}
