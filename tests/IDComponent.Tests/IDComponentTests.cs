// Tests of the IDComponent rules the jobs rest on: INI profiles, size texts, the run log list and the status pipe.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IDComponent.Log;
using IDComponent.NamedPipes;
using IDComponent.Utility;
using Tests;
using Xunit;

namespace IDComponent.Tests
{
    public class IDComponentTests
    {
        [Fact]
        public void IniValuesRoundTripPerSectionAndKeepTheRestOfTheFile()
        {
            string dir = TestPaths.NewFolder("ini") + "/";
            // The same folder is passed for both constructor arguments.
            Util util = new Util(dir, dir);
            // The starting file has a comment line, a blank line between sections and an [Other]
            // section, all of which must survive the writes.
            File.WriteAllText(dir + "IBWINIDRIVE.INI", "; kept\r\n[ELMERAIDRIVE]\r\nCUTOFFTIME=0\r\n\r\n[Other]\r\nx=1\r\n");

            // A key spelled in a different case replaces the existing line in place, and the line
            // takes the new spelling, as the final lines show.
            Assert.True(util.WriteUserProfile(dir, "IBWINIDRIVE.INI", "ELMERAIDRIVE", "cutofftime", "10:30:00 PM"));
            // A new key is added to the end of its own section, before the blank line.
            Assert.True(util.WriteUserProfile(dir, "IBWINIDRIVE.INI", "ELMERAIDRIVE", "MISSEDBACKUP", "1"));
            // A section that does not exist is appended at the end of the file.
            Assert.True(util.WriteUserProfile(dir, "IBWINIDRIVE.INI", "IBACKUPIDRIVE", "MISSEDBACKUP", "0"));

            string value = null;
            Assert.True(util.ReadUserProfile(dir, "IBWINIDRIVE.INI", "ELMERAIDRIVE", "CUTOFFTIME", ref value));
            Assert.Equal("10:30:00 PM", value);
            util.ReadUserProfile(dir, "IBWINIDRIVE.INI", "ELMERAIDRIVE", "MISSEDBACKUP", ref value);
            Assert.Equal("1", value);
            util.ReadUserProfile(dir, "IBWINIDRIVE.INI", "IBACKUPIDRIVE", "MISSEDBACKUP", ref value);
            Assert.Equal("0", value);
            // A missing key reads as an empty string and overwrites the earlier value.
            util.ReadUserProfile(dir, "IBWINIDRIVE.INI", "Other", "MISSEDBACKUP", ref value);
            Assert.Equal("", value);
            // A missing file reads as false.
            Assert.False(util.ReadUserProfile(dir, "missing.ini", "ELMERAIDRIVE", "CUTOFFTIME", ref value));
            string[] lines = File.ReadAllLines(dir + "IBWINIDRIVE.INI");
            Assert.Equal(new[] { "; kept", "[ELMERAIDRIVE]", "cutofftime=10:30:00 PM", "MISSEDBACKUP=1", "", "[Other]", "x=1", "[IBACKUPIDRIVE]", "MISSEDBACKUP=0" }, lines);
        }

        [Fact]
        public void SizeTextsReadBackToTheirBytes()
        {
            Assert.Equal("512 bytes", Util.FormatSize(512));
            Assert.Equal("1.5 KB", Util.FormatSize(1536));
            Assert.Equal("5 GB", Util.FormatSize(5L << 30));
            // Each size round-trips through FormatSize and GetSizeinBytes, from 0 bytes up to 5
            // GB.
            foreach (long size in new[] { 0L, 512L, 1536L, 3L << 20, 5L << 30 })
            {
                Assert.Equal(size, Util.GetSizeinBytes(Util.FormatSize(size)));
            }
            Assert.True(Util.GetSizeinBytes("2 MB") > Util.GetSizeinBytes("900 KB"));
            // Text that cannot be parsed gives 0.
            Assert.Equal(0, Util.GetSizeinBytes("n/a"));
        }

        [Fact]
        public void RunLogsListNewestFirstFromTheCutOffAndDeleteOneByOne()
        {
            string root = TestPaths.NewFolder("logs") + "/";
            Util util = new Util(root, root);
            DateTime today = DateTime.Now.Date;
            // Nine days back, so it falls before the seven-day cut-off used below.
            util.WriteToXMLFile(today.AddDays(-9), today.AddDays(-9), str_Summary: "too old", strTimeStamp: "old", iImgIndex: 1, llUploadSelSize: 0, llUploadSelItems: 1, llUploadAvailSize: 0, llUploadAvailItems: 0, strActionMsg: "Backup", DataRecvdType: "string", archivecleanupCompleted: false);
            // From 30 hours ago to 29 hours ago, giving a duration of 01:00:00.
            util.WriteToXMLFile(today.AddHours(-30), today.AddHours(-29), str_Summary: "Status : Success\nFiles backed up : 4", strTimeStamp: "first", iImgIndex: 3, llUploadSelSize: 10, llUploadSelItems: 4, llUploadAvailSize: 0, llUploadAvailItems: 0, strActionMsg: "Backup", DataRecvdType: "string", archivecleanupCompleted: false);
            // One hour ahead and two minutes long, so it sorts first.
            util.WriteToXMLFile(today.AddHours(1), today.AddHours(1).AddMinutes(2), str_Summary: "Status : Failure", strTimeStamp: "second", iImgIndex: 5, llUploadSelSize: 0, llUploadSelItems: 0, llUploadAvailSize: 0, llUploadAvailItems: 0, strActionMsg: "Restore", DataRecvdType: "string", archivecleanupCompleted: false);

            // The log folder comes from the user that Util.CurrentUser reads under root.
            string folder = root + "IBCOMMON/" + Util.CurrentUser(root) + "/Session/LOGXML/";
            // Only logs from seven days back onward are listed, then sorted newest first on the
            // DateTime column.
            DataRow[] rows = LogManager.Instance.GetLogDetails(folder, today.AddDays(-7)).Select(string.Empty, "DateTime DESC");

            Assert.Equal(new[] { "Restore", "Backup" }, rows.Select(r => r[0].ToString()));
            Assert.Equal(new object[] { "Restore", today.AddHours(1), "00:02:00", "Failure", "0", "5" }, rows[0].ItemArray.Take(6));
            Assert.Equal("01:00:00", rows[1][2]);
            Assert.Equal("Success", rows[1][3]);
            // Carriage returns are stripped so the comparison holds whatever line ending the log
            // file uses.
            Assert.Equal("Status : Success\nFiles backed up : 4", LogManager.Instance.GetLogSummarySection(rows[1]["LogFilePath"].ToString()).Trim().Replace("\r", ""));

            // The entry to delete is identified by the log path in the item's Tag.
            LogManager.Instance.DeleteFromXMLFile(folder, new ListViewItem("Backup") { Tag = rows[1]["LogFilePath"] });
            Assert.Equal(new[] { "Restore" }, LogManager.Instance.GetLogDetails(folder, today.AddDays(-7)).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        [Fact]
        public void PipeMessagesSentInARowAllArriveInTheirOrder()
        {
            List<string> received = new List<string>();
            // A random eight-character suffix keeps each run's pipe name apart.
            NamedPipe pipe = new NamedPipe { PipeName = @"\\.\pipe\SyncReceiver" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            // The handler can run on another thread, so every access to the list takes the lock.
            pipe.DataReceived += message => { lock (received) received.Add(message); };
            pipe.Start();
            try
            {
                CSNamedPipeClient.NativeNamedPipeClient sender = new CSNamedPipeClient.NativeNamedPipeClient { PipeName = pipe.PipeName };
                for (int i = 0; i < 200; i++) Assert.True(sender.SendMessage(i.ToString()));
                // Waits up to 10 seconds for all 200 messages.
                for (int i = 0; i < 100 && received.Count < 200; i++) Thread.Sleep(100);
                lock (received) Assert.Equal(Enumerable.Range(0, 200).Select(i => i.ToString()), received);
            }
            finally { pipe.Stop(); }
        }
    }
}
