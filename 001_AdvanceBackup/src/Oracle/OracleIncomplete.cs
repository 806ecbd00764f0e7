// The point-in-time dialog of the Oracle restore: the date and time to recover the database to.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace AdvanceBackup.Oracle
{
    /// <summary>
    /// Modal dialog that returns the recovery date and time as two invariant-culture strings
    /// through SelectedDate and SelectedTime.
    /// </summary>
    public class OracleIncomplete : Form
    {
        /// <summary>
        /// CustomFormat only changes how the date is displayed. SelectedDate formats Value itself
        /// with the invariant culture, so the separators stay "/" whatever the user's culture.
        /// </summary>
        private readonly DateTimePicker dtpDate = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "MM/dd/yyyy" };
        /// <summary>
        /// ShowUpDown replaces the calendar with a spinner. Only the time of day from this picker's
        /// Value is used; its date part is ignored.
        /// </summary>
        private readonly DateTimePicker dtpTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm:ss", ShowUpDown = true };

        /// <summary>MM/dd/yyyy</summary>
        public string SelectedDate { get { return dtpDate.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture); } }
        /// <summary>HH:mm:ss</summary>
        public string SelectedTime { get { return dtpTime.Value.ToString("HH:mm:ss", CultureInfo.InvariantCulture); } }

        public OracleIncomplete()
        {
            Text = "Point-in-time recovery";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(280, 110);
            Controls.Add(new Label { Text = "Date", Bounds = new Rectangle(12, 15, 60, 20) });
            Controls.Add(new Label { Text = "Time", Bounds = new Rectangle(12, 45, 60, 20) });
            dtpDate.SetBounds(80, 12, 185, 22);
            dtpTime.SetBounds(80, 42, 185, 22);
            // Setting DialogResult on the buttons lets a click close the modal form with that
            // result, with no click handler needed.
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(109, 75, 75, 25) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(190, 75, 75, 25) };
            Controls.AddRange(new Control[] { dtpDate, dtpTime, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
