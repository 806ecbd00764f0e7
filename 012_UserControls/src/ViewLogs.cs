// The log window: a form around LogViewer that lists the runs of the last days.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
    public class ViewLogs : Form
    {
        // How far back the window lists runs.
        private const int LOG_DAYS = 30;
        private LogViewer logViewer;

        public ViewLogs(string localPath, string filePathName)
        {
            this.logViewer = new LogViewer();
            this.logViewer.Name = "logViewer";
            this.logViewer.Dock = DockStyle.Fill;
            this.logViewer.AppPath = localPath;
            this.logViewer.ExePath = filePathName;
            this.Controls.Add(this.logViewer);
            this.Name = "ViewLogs";
            this.Text = "ViewLogs";
            this.ClientSize = new Size(848, 520);
            this.Shown += new EventHandler(ViewLogs_Shown);
        }

        public string UserName
        {
            get { return logViewer.UserName; }
            set { logViewer.UserName = value; }
        }

        private void ViewLogs_Shown(object sender, EventArgs e)
        {
            logViewer.LoadLogs(LOG_DAYS);
        }
    }
}
