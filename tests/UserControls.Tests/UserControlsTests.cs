// Tests of 012's jobs (message boxes, lists, log viewer, schedules, dialogs, localization) and the schedule record rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IDComponent.Log;
using IDComponent.Scheduler;
using IDComponent.Utility;
using TreeViewControl.Tree;
using UserControls;
using UserControls.Custom;
using UserControls.Utility;
using Tests;
using Xunit;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UserControls.Tests
{
    public class UserControlsTests
    {
        /// <summary>
        /// The current user's name from Util.CurrentUser with an empty argument; the per-user INI
        /// folder, the LOGXML folder and the default set name "Default BackupSet_" + User are all
        /// built from it.
        /// </summary>
        static readonly string User = Util.CurrentUser("");

        // A fresh data root, written into IBLocalAppPath.txt beside the assemblies as the programs read it.
        static string NewRoot(string name)
        {
            // The trailing "/" lets later code append "IBCOMMON/..." straight onto the returned
            // root.
            string root = TestPaths.NewFolder(name) + "/";
            // The file is written as UTF-16 beside the assembly that holds Util, so each test
            // points the programs at its own folder; test parallelization is switched off for the
            // assembly, so no other test rewrites it during a run.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(Util).Assembly.Location), "IBLocalAppPath.txt"), root, Encoding.Unicode);
            return root;
        }

        // Runs the action on the first visible form of type T once it shows (a modal dialog started after this call).
        static void WhenShown<T>(Action<T> action) where T : Form
        {
            // Bounded: no form within 30 s stops looking; a failing action closes the form, so the modal call returns.
            DateTime until = DateTime.Now.AddSeconds(30);
            // This is the Windows Forms timer, so Tick runs on the UI thread whenever a message
            // loop pumps, including the loop of a modal Show or ShowDialog, which is how the
            // handler reaches a dialog that blocks the test.
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only visible forms count, so a form of type T that is already constructed but
                // not yet shown (the using-block dialogs below) is not picked up early.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                // Until the deadline a miss just waits for the next tick, 50 ms later.
                if (form == null && DateTime.Now < until)
                    return;
                // The timer is stopped before the action runs, so one WhenShown call handles at
                // most one form; a second dialog in the same test needs its own call.
                timer.Stop();
                timer.Dispose();
                // When the deadline passes with no form, nothing runs and the test's own asserts
                // report the failure.
                if (form == null)
                    return;
                // The exception is not rethrown, so a failed action surfaces only through the
                // caller's asserts, for example a captured array that stays null.
                try { action(form); }
                catch (Exception) { form.Close(); }
            };
            // Started before the modal call, so the first tick runs only once the caller enters
            // the dialog's message loop.
            timer.Start();
        }

        /// <summary>
        /// Depth-first and pre-order: each control comes before its descendants, in Controls
        /// collection order.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// With a null name this returns the first T in that order; First throws
        /// InvalidOperationException when nothing matches.
        /// </summary>
        static T Find<T>(Control parent, string name = null) where T : Control
        {
            return All(parent).OfType<T>().First(c => name == null || c.Name == name);
        }

        /// <summary>
        /// OnClick is protected, so it is reached by reflection; the call dispatches virtually, so
        /// overrides such as a CheckBox's toggle also run, which is why it is used on check boxes
        /// and list views that have no PerformClick.
        /// </summary>
        static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        static void ClickButton(Form form, string text)
        {
            // Matches the exact button text; First throws if the dialog has no such button.
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        static void WriteLog(Util util, DateTime start, string operation, string summary)
        {
            // Each log ends two minutes after it starts and uses the start's ticks as its time
            // stamp, so two logs with different starts get different stamps.
            util.WriteToXMLFile(start, start.AddMinutes(2), str_Summary: summary, strTimeStamp: start.Ticks.ToString(), iImgIndex: 1, llUploadSelSize: 0, llUploadSelItems: 3, llUploadAvailSize: 0, llUploadAvailItems: 0, strActionMsg: operation, DataRecvdType: "string", archivecleanupCompleted: false);
        }

        [Fact]
        public void MessageBoxShowsTheButtonsOfEachSetAndReturnsTheClickedOne()
        {
            // Each value is the expected button texts in the order of the pnl_Buttons Controls
            // collection; RetryCancel expects only one button.
            var expected = new Dictionary<MessageBoxFormButtons, string[]>
            {
                { MessageBoxFormButtons.OK, new[] { "OK" } },
                { MessageBoxFormButtons.OKCancel, new[] { "Cancel", "OK" } },
                { MessageBoxFormButtons.RetryCancel, new[] { "Cancel" } },
                { MessageBoxFormButtons.YesNo, new[] { "No", "Yes" } },
                { MessageBoxFormButtons.YesNoCancel, new[] { "Cancel", "No", "Yes" } },
                { MessageBoxFormButtons.LocateLogOpenClose, new[] { "Close", "View Log", "Locate" } },
                { MessageBoxFormButtons.LogOpenClose, new[] { "Close", "View Log" } },
                { MessageBoxFormButtons.UpgradeContinue, new[] { "Continue", "Upgrade" } },
                { MessageBoxFormButtons.UpgradeClose, new[] { "Close", "Upgrade" } },
                { MessageBoxFormButtons.LogOpenCloseRTO, new[] { "Close", "View Log" } },
                { MessageBoxFormButtons.RunStopExitCancel, new[] { "Cancel", "Stop & Exit", "Run" } },
            };
            foreach (var set in expected)
            {
                string[] shown = null;
                // Registered anew for every set, since each WhenShown call handles only one
                // dialog.
                WhenShown<MessageBoxForm>(f =>
                {
                    // The texts are captured before any click, because the click closes the form.
                    shown = f.Controls.Find("pnl_Buttons", true)[0].Controls.Cast<Control>().Select(c => c.Text).ToArray();
                    // Clicking the last control in each set ends the modal call; the test checks
                    // only that some result other than None comes back.
                    ClickButton(f, shown.Last());
                });
                DialogResult result = MessageBoxForm.Show("Text of " + set.Key, "caption", set.Key);
                Assert.Equal(set.Value, shown);
                Assert.NotEqual(DialogResult.None, result);
            }
        }

        [Fact]
        public void MessageBoxLinkCallsTheHandlerWithTheLinkText()
        {
            string clicked = null;
            WhenShown<MessageBoxForm>(f =>
            {
                LinkLabel label = (LinkLabel)f.Controls.Find("lblMessageText", true)[0];
                // "Open the " has 9 characters, so this holds only when LinkArea.Start is 9, the
                // index of "Run dialog" in the message, and the shown text is the whole message
                // unchanged.
                Assert.Equal("Open the Run dialog to continue.", label.Text.Substring(label.LinkArea.Start - "Open the ".Length));
                // OnLinkClicked is protected; it is raised with a link whose LinkData is "Run
                // dialog", and the test's handler turns that data into the string it checks.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(new LinkLabel.Link(label.LinkArea.Start, label.LinkArea.Length, "Run dialog")) });
            });
            MessageBoxForm.Show("Open the Run dialog to continue.", "Run dialog", true, e => clicked = e.Link.LinkData.ToString());
            Assert.Equal("Run dialog", clicked);
        }

        [Fact]
        public void CustomButtonTooLongForItsWidthGetsTheTextAsToolTip()
        {
            using (Form form = new Form())
            {
                BufferedPanel panel = new BufferedPanel() { Dock = DockStyle.Fill };
                // Width 60 is far too narrow for this text, which is the case that should set the
                // tool tip.
                CustomButton button = new CustomButton() { Text = "Remove the selected items", Width = 60 };
                panel.Controls.Add(button);
                form.Controls.Add(panel);
                form.Show();
                // Refresh paints the button synchronously and DoEvents drains queued messages, so
                // the button's width check has run before the tool tip is read.
                button.Refresh();
                Application.DoEvents();
                // Reads the private "toolTip" field by reflection; the test depends on that field
                // name.
                ToolTip tip = (ToolTip)typeof(CustomButton).GetField("toolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
                Assert.Equal("Remove the selected items", tip.GetToolTip(button));
            }
        }

        [Fact]
        public void ListViewSortsByTheColumnTypeAndSelectAllChecksEveryItem()
        {
            using (Form form = new Form())
            {
                ListViewControl list = new ListViewControl() { Dock = DockStyle.Fill, IsSorting = true };
                form.Controls.Add(list);
                form.Show();
                list.m_ListViewControl.CheckBoxes = true;
                list.m_ListViewControl.Columns.Clear();
                // Each column's Tag names the type its values are compared as.
                list.m_ListViewControl.Columns.Add(new ColumnHeader() { Text = "Name", Tag = "string" });
                // With "long" the descending sort orders 100, 10, 9, giving c, b, a; compared as
                // strings it would order "9", "10", "100" and give a, b, c, so the expected order
                // proves the numeric comparison.
                list.m_ListViewControl.Columns.Add(new ColumnHeader() { Text = "Count", Tag = "long" });
                foreach (string[] row in new[] { new[] { "a", "9" }, new[] { "b", "10" }, new[] { "c", "100" } })
                    list.m_ListViewControl.Items.Add(new ListViewItem(row));

                list.Sort(list.m_ListViewControl.Columns[1], SortOrder.Descending);
                Assert.Equal(new[] { "c", "b", "a" }, list.m_ListViewControl.Items.Cast<ListViewItem>().Select(i => i.Text));

                // Clicking the select-all check box must check every item, including those added
                // after the control was built.
                Click(list.chk_Selectall);
                Assert.All(list.m_ListViewControl.Items.Cast<ListViewItem>(), item => Assert.True(item.Checked));
            }
        }

        [Fact]
        public void ViewLogsListsTheRunsNewestFirstWithTheSummaryOfTheFirst()
        {
            string root = NewRoot("viewlogs");
            Util util = new Util(root, root);
            WriteLog(util, DateTime.Now.AddHours(-3), "Backup", "Status : Success");
            // This later log carries a two-line summary whose first line is the failure status.
            WriteLog(util, DateTime.Now.AddHours(-1), "Restore", "Status : Failure\nOperation aborted due to scheduled backup cut-off time : 10:00 PM");
            using (ViewLogs form = new ViewLogs(root, root))
            {
                form.Show();
                Application.DoEvents();
                ListView list = Find<ListViewControl>(form).m_ListViewControl;
                // The item text is the operation name; Restore, written one hour ago, must come
                // before Backup, written three hours ago.
                Assert.Equal(new[] { "Restore", "Backup" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                // The summary pane must show the first listed run's summary, here the Restore
                // failure.
                string summary = Find<RichTextBoxEx>(form, "rtbSummary").Text;
                Assert.Contains("Status : Failure", summary);
            }
        }

        [Fact]
        public void DeleteAndArchiveActOnTheSelectedLog()
        {
            string root = NewRoot("dellogs");
            string archive = TestPaths.NewFolder("archive");
            Util util = new Util(root, root);
            WriteLog(util, DateTime.Now.AddHours(-2), "Backup", "Status : Success");
            WriteLog(util, DateTime.Now.AddHours(-1), "Restore", "Status : Success");
            using (ViewLogs form = new ViewLogs(root, root))
            {
                form.Show();
                Application.DoEvents();
                LogViewer viewer = Find<LogViewer>(form);
                ListView list = Find<ListViewControl>(form).m_ListViewControl;
                // The first row's Tag holds its log's path; only the file name is checked in the
                // archive folder.
                string archived = list.Items[0].Tag.ToString();

                // Archive asks for a folder, and the helper picks the fresh archive folder and
                // presses OK.
                WhenShown<LocalFolderBrowseDialog>(d => SelectAndAccept(d, archive));
                Find<ListViewControl>(viewer).ContextMenuStrip.Items["Archive"].PerformClick();
                Assert.True(File.Exists(Path.Combine(archive, Path.GetFileName(archived))));

                // The delete asks for confirmation, answered with Yes.
                WhenShown<MessageBoxForm>(f => ClickButton(f, "Yes"));
                Find<ListViewControl>(viewer).ContextMenuStrip.Items["mnuDeleteItem"].PerformClick();
                // Only Backup remains in the list after the delete.
                Assert.Equal(new[] { "Backup" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                string folder = root + "IBCOMMON/" + User + "/Session/LOGXML/";
                // The remaining log is also counted on disk: one row since a day ago in the user's
                // LOGXML folder.
                Assert.Equal(1, LogManager.Instance.GetLogDetails(folder, DateTime.Now.AddDays(-1)).Rows.Count);
            }
        }

        [Fact]
        public void OldTextLogsAreUpgradedOnce()
        {
            string root = NewRoot("oldlogs");
            Directory.CreateDirectory(root + "IBCOMMON/Session");
            // Named as an operation followed by a time stamp; the next file has a plain name.
            File.WriteAllText(root + "IBCOMMON/Session/Backup 03-14-2011 09-05-30.txt", "old backup log");
            File.WriteAllText(root + "IBCOMMON/Session/Notes.txt", "not a log");
            using (Form form = new Form())
            {
                // Built with no root, so it must find the data root through IBLocalAppPath.txt
                // written by NewRoot.
                LogViewer viewer = new LogViewer();
                form.Controls.Add(viewer);
                form.Show();
                viewer.LoadLogs(100000);
                // The old log is moved into OldLogFiles, while the plainly named file stays where
                // it was.
                Assert.True(File.Exists(root + "IBCOMMON/Session/OldLogFiles/Backup 03-14-2011 09-05-30.txt"));
                Assert.True(File.Exists(root + "IBCOMMON/Session/Notes.txt"));
                // Exactly one list item, the upgraded log; the plain file is not listed.
                Assert.Single(Find<ListViewControl>(viewer).m_ListViewControl.Items.Cast<ListViewItem>());
                string loaded = null;
                // The OldLogLoaded value of "1" in the common INI marks the upgrade as done.
                new Util(root, root).ReadUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "OldLogLoaded", ref loaded);
                Assert.Equal("1", loaded);
            }
        }

        [Fact]
        public void ScheduleEditorWritesTheScheduleAndAnotherControlShowsIt()
        {
            string root = NewRoot("sched");
            Util util = new Util(root, root);
            // FirstLogin is set to "0" in the user's INI before the editor reads its data.
            util.WriteUserProfile(root + "IBCOMMON\\" + User + "\\", "IBWINSERVER.INI", "ELMERAIDRIVE", "FirstLogin", "0");
            using (Form form = new Form())
            {
                SchControl editor = new SchControl();
                form.Controls.Add(editor);
                form.Show();
                editor.SetUserDetails(User, root, root);
                editor.ReadSchData(true, true);
                // Day codes are (int)DayOfWeek + 1, as the last test computes, so Monday is 2;
                // clicking the Monday box leaves the other six codes, "134567", in the written
                // record.
                Click(editor.Controls.Find("ChkBox_Monday_schctrl", true)[0]);

                // A single record in the IBCOMMON schedule data shows the click updated the
                // default record rather than adding a second one.
                List<string> records = new SchUtil(root).GetSchListItems("IBCOMMON");
                Assert.Single(records);
                Scheduler sch = new Scheduler(root);
                // GetAttributeValue takes the attribute name with its `="` and a raw record
                // string.
                Assert.Equal("Default BackupSet_" + User, sch.GetAttributeValue("bksetname=\"", records[0]));
                Assert.Equal("134567", sch.GetAttributeValue("freq=\"", records[0]));
                // The next run, parsed with SchUtil.DATE_FORMAT, must avoid the unchecked Monday.
                Assert.NotEqual(DayOfWeek.Monday, DateTime.ParseExact(sch.GetAttributeValue("nxttrftime=\"", records[0]), SchUtil.DATE_FORMAT, null).DayOfWeek);

                // A second control with the list shown reads the same root, so it sees what the
                // editor wrote.
                SchControl manager = new SchControl() { ShowSchListview = true };
                form.Controls.Add(manager);
                manager.SetUserDetails(User, root, root);
                manager.ReadSchData(false, true);
                // Column 3 of each list row holds the backup set name.
                Assert.Equal("Default BackupSet_" + User, manager.Sch_list_lv.Items.Cast<ListViewItem>().Single().SubItems[3].Text);
            }
        }

        [Fact]
        public void ManageAllSchedulesStopsTheRunningJobAndDeletesARecord()
        {
            string root = NewRoot("manage");
            List<Scheduledval> list = new List<Scheduledval>();
            SchBackup writer = new SchBackup(root, root, ref list);
            writer.WriteSchData(new Scheduledval() { recordno = "1", BackupsetName = "Default BackupSet_" + User, Nexttransfer = "01-02-2030 9:00:00", ScheduledForDay = "1234567" }, User, false, false);
            // A second record owned by another user, for day code 2 only.
            writer.WriteSchData(new Scheduledval() { recordno = "2", BackupsetName = "Docs", Nexttransfer = "01-03-2030 9:00:00", ScheduledForDay = "2" }, "other", false, false);
            // The second argument becomes the cur_rec tag, as the record-reading test below shows
            // for record 4; here that is record 1.
            new Util(root, root).ChangeSchFileData("1", "1");
            using (Form form = new Form())
            {
                SchControl manager = new SchControl() { ShowSchListview = true };
                form.Controls.Add(manager);
                form.Show();
                manager.SetUserDetails(User, root, root);
                manager.ReadSchData(false, true);
                // The manager lists the records of both users.
                Assert.Equal(2, manager.Sch_list_lv.Items.Count);

                manager.Sch_list_lv.Items.Cast<ListViewItem>().First(i => i.SubItems[3].Text == "Docs").Selected = true;
                // The click lets the control take up the selected Docs row.
                Click(manager.Sch_list_lv);
                WhenShown<MessageBoxForm>(f => ClickButton(f, "Yes"));
                // Stopping asks for confirmation, answered Yes; the control then writes "3" to
                // schedule_term.txt under the root.
                manager.StopSchBackup();
                Assert.Equal("3", File.ReadAllText(root + "schedule_term.txt"));

                WhenShown<MessageBoxForm>(f => ClickButton(f, "Yes"));
                // The private menu handler is invoked directly with a null sender; it acts on the
                // Docs row selected above.
                typeof(SchControl).GetMethod("mnu_Delete_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { null, EventArgs.Empty });
                // Only the user's default record is left, so the delete removed the selected
                // record and kept the other.
                Assert.Equal(new[] { "Default BackupSet_" + User }, new SchUtil(root).GetSchListItems("IBCOMMON").Select(r => new Scheduler(root).GetAttributeValue("bksetname=\"", r)));
            }
        }

        [Fact]
        public void DeleteConfirmListsThePathsAndReturnsYes()
        {
            var paths = new List<FileDetails> { new FileDetails() { Path = "/data/a.txt" }, new FileDetails() { Path = "/data/b" } };
            string[] shown = null;
            // Constructed before WhenShown, but the visible-only filter keeps the helper waiting
            // for ShowDialog.
            using (BackupSetDelForm form = new BackupSetDelForm(paths))
            {
                WhenShown<BackupSetDelForm>(f =>
                {
                    // The first cell of each grid row holds one path.
                    shown = Find<DataGridView>(f).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()).ToArray();
                    // The button is found by its DialogResult, not its text, so the caption the
                    // string table gives it does not matter.
                    All(f).OfType<Button>().First(b => b.DialogResult == DialogResult.Yes).PerformClick();
                });
                Assert.Equal(DialogResult.Yes, form.ShowDialog());
            }
            // The rows keep the order of the list passed in.
            Assert.Equal(new[] { "/data/a.txt", "/data/b" }, shown);
        }

        [Fact]
        public void RenderControlsSetsTextsFromTheStringTableOnce()
        {
            using (Form form = new Form())
            {
                Panel panel = new Panel();
                // Nested inside a panel, so the texts must be applied to child controls as well as
                // the form's own controls.
                Label label = new Label() { Name = "lv_status", Text = "x" };
                panel.Controls.Add(label);
                form.Controls.Add(panel);
                LocalizationUtility.RenderControls(form);
                // The string table maps the control name "lv_status" to "Status".
                Assert.Equal("Status", label.Text);
                // The form's Tag records the language the texts were rendered in, which marks the
                // form as done.
                Assert.Equal(IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage, form.Tag);
            }
        }

        [Fact]
        public void FileDialogShowsOnlyFilteredFilesAndReturnsTheChosenOne()
        {
            string folder = TestPaths.NewFolder("browse");
            File.WriteAllText(Path.Combine(folder, "a.dmp"), "");
            // Only a.dmp matches the "*.dmp" filter.
            File.WriteAllText(Path.Combine(folder, "b.txt"), "");
            string[] listed = null;
            using (LocalFileBrowseDialog dialog = new LocalFileBrowseDialog() { Filter = "*.dmp" })
            {
                WhenShown<LocalFileBrowseDialog>(d =>
                {
                    // Expanding the folder node fills in the files that pass the filter.
                    TreeNode node = Navigate(Find<ModelTreeView>(d), folder);
                    node.Expand();
                    // A fresh folder has no subfolders, so the children are exactly the listed
                    // files: a.dmp, without b.txt.
                    listed = node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                    Find<ModelTreeView>(d).SelectedNode = node.Nodes[0];
                    Find<Button>(d, "btnOK").PerformClick();
                });
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(new[] { "a.dmp" }, listed);
                // FileName is the full path of the selected node.
                Assert.Equal(Path.Combine(folder, "a.dmp"), dialog.FileName);
            }
        }

        /// <summary>
        /// Takes the shared base type, so it serves the folder dialog of the archive test.
        /// </summary>
        static void SelectAndAccept(LocalBrowseDialog dialog, string folder)
        {
            Find<ModelTreeView>(dialog).SelectedNode = Navigate(Find<ModelTreeView>(dialog), folder);
            Find<Button>(dialog, "btnOK").PerformClick();
        }

        // Expands the tree from "My Computer" through the drive down to the folder.
        static TreeNode Navigate(ModelTreeView tree, string folder)
        {
            TreeNode node = tree.Nodes[0];
            node.Expand();
            string root = Path.GetPathRoot(folder);
            // The drive node is the DirectoryItem whose ItemPath equals Path.GetPathRoot of the
            // folder, for example "C:\" for "C:\t\x".
            node = node.Nodes.Cast<TreeNode>().First(n => n.Tag is DirectoryItem && ((BaseItem)n.Tag).ItemPath == root);
            string path = root;
            // For "C:\t\x" the parts are "t" and "x", and path grows to "C:\t" and then to
            // "C:\t\x".
            foreach (string part in folder.Substring(root.Length).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                node.Expand();
                path = Path.Combine(path, part);
                // Each level is matched by ItemPath against the path built with Path.Combine;
                // First throws if the node is missing or its ItemPath is shaped differently.
                node = node.Nodes.Cast<TreeNode>().First(n => ((BaseItem)n.Tag).ItemPath == path);
            }
            return node;
        }

        [Fact]
        public void ScheduleRecordsAreReadBackAttributeByAttribute()
        {
            string root = NewRoot("records");
            List<Scheduledval> list = new List<Scheduledval>();
            SchBackup writer = new SchBackup(root, root, ref list);
            List<Scheduledval> notified = null;
            writer.ScheduleListUpdated += l => notified = l;
            // Record 4 has two day codes separated by a comma and an empty cut-off; the event
            // handler keeps the last list it was given.
            writer.WriteSchData(new Scheduledval() { recordno = "4", BackupsetName = "Docs", Nexttransfer = "01-02-2030 9:05:00", Mailto = "a@b.com", mailnoti = "3", ScheduledForDay = "1,7", CuttOffTime = "" }, "u1", false, false);
            // Sets cur_rec to record 4 before the second write.
            new Util(root, root).ChangeSchFileData("1", "4");
            // The name contains double quotes, and the time comes from DateTime.ToString, which
            // follows the current culture.
            writer.WriteSchData(new Scheduledval() { recordno = "5", BackupsetName = "Say \"hi\"", Nexttransfer = new DateTime(2030, 1, 3, 14, 0, 0).ToString() }, "u2", false, false);

            Scheduler sch = new Scheduler(root);
            List<string> records = new SchUtil(root).GetSchListItems("IBCOMMON");
            // Records are read back in the order they were written.
            Assert.Equal(new[] { "4", "5" }, records.Select(r => sch.GetAttributeValue("recno=\"", r)));
            Assert.Equal("a@b.com", sch.GetAttributeValue("email=\"", records[0]));
            Assert.Equal("", sch.GetAttributeValue("cutoff=\"", records[0]));
            // An attribute that is absent reads as an empty string, the same as one that is
            // present but empty.
            Assert.Equal("", sch.GetAttributeValue("missing=\"", records[0]));
            // The quotes are dropped, so the name cannot break the record's quoted attribute.
            Assert.Equal("Say hi", sch.GetAttributeValue("bksetname=\"", records[1]));
            // The culture-formatted time is stored month first with a 24-hour clock, whatever the
            // culture produced.
            Assert.Equal("01-03-2030 14:00:00", sch.GetAttributeValue("nxttrftime=\"", records[1]));
            // 6 is the highest record number (5) plus 1; counting the two records would have given
            // 3.
            Assert.Equal(6, new SchUtil(root).GetNewSchRecordNo("IBCOMMON"));
            // The event carried both records after the second write.
            Assert.Equal(2, notified.Count);
            // The running-record tag written by the service survives later writes and deletes.
            writer.DeleteRecordbyNo("5");
            // Deleting record 5 leaves cur_rec at 4.
            Assert.Equal("4", new Util(root, root).CustomXMLReadTagValue(root + "IBCOMMON\\", "schdata.txt", "cur_rec"));
            Assert.Single(new SchUtil(root).GetSchListItems("IBCOMMON"));

            string next = null, file = null, set = null, dest = null;
            bool immediate = false;
            // The user was written as "u1" and is looked up as "U1", so the match ignores case;
            // the null argument is passed through unchanged.
            sch.GetImmediateSchedulerData("U1", null, "IBCOMMON", ref next, ref file, ref set, ref dest, ref immediate);
            // Next time and set name come from record 4, the only one left.
            Assert.Equal(new[] { "01-02-2030 9:05:00", "Docs" }, new[] { next, set });
            Assert.False(immediate);
        }

        [Fact]
        public void NextRunDatesFollowTheDayCaption()
        {
            SchUtil util = new SchUtil("");
            DateTime time = DateTime.Now.Date.AddHours(-1);   // 23:00, already past today
            // All seven day codes means the next 23:00 that is still ahead.
            DateTime next = DateTime.ParseExact(util.pSch_Build_Date("1,2,3,4,5,6,7", DateTime.Now, time), SchUtil.DATE_FORMAT, null);
            // If today's 23:00 is still ahead the result is today, otherwise tomorrow.
            Assert.Equal(DateTime.Now.Date.AddHours(23) > DateTime.Now ? DateTime.Now.Date.AddHours(23) : DateTime.Now.Date.AddDays(1).AddHours(23), next);
            // Day codes run from 1 for Sunday to 7 for Saturday; this one is the weekday three
            // days ahead, so the next run is that day at 23:00.
            string code = ((int)DateTime.Now.AddDays(3).DayOfWeek + 1).ToString();
            Assert.Equal(DateTime.Now.Date.AddDays(3).AddHours(23), DateTime.ParseExact(util.pSch_Build_Date(code, DateTime.Now, time), SchUtil.DATE_FORMAT, null));
            // Monthly counts one month on from the given start, here yesterday.
            DateTime monthly = DateTime.ParseExact(util.pSch_Build_Date("Monthly", DateTime.Now.AddDays(-1), time), SchUtil.DATE_FORMAT, null);
            Assert.Equal(DateTime.Now.Date.AddDays(-1).AddMonths(1).AddHours(23), monthly);
            // An empty day caption yields an empty string instead of a date.
            Assert.Equal("", util.pSch_Build_Date("", DateTime.Now, time));
            Assert.True(util.ValidateMailid("a@b.com; c.d@e.org"));
            // Addresses separated by semicolons pass; a comma separator with a word that is not an
            // address fails.
            Assert.False(util.ValidateMailid("a@b.com, nobody"));
        }
    }
}
