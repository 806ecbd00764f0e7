// A RichTextBox that can hold clickable link text of any wording and raises LinkClicked for it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.Utility;

namespace UserControls
{
    public class RichTextBoxEx : RichTextBox
    {
        // Start and text of every link inserted; a range whose text no longer matches is ignored.
        private readonly List<KeyValuePair<int, string>> _links = new List<KeyValuePair<int, string>>();

        /// <summary>
        /// Inserts the text at the caret, underlined in link colour, and remembers it as a link.
        /// </summary>
        public void InsertLink(string text)
        {
            int start = this.SelectionStart;
            this.SelectedText = text;
            this.Select(start, text.Length);
            this.SelectionColor = Color.Blue;
            this.SelectionFont = new Font(this.Font, FontStyle.Underline);
            this.Select(start + text.Length, 0);
            this.SelectionColor = this.ForeColor;
            this.SelectionFont = this.Font;
            _links.Add(new KeyValuePair<int, string>(start, text));
        }

        /// <summary>
        /// Sets the font again in the system font of the chosen language.
        /// </summary>
        public void RerenderControl()
        {
            this.Font = new Font(Util.GetSysFont(), this.Font.Size, this.Font.Style, this.Font.Unit);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            int index = this.GetCharIndexFromPosition(e.Location);
            string text = this.Text;
            foreach (KeyValuePair<int, string> link in _links)
            {
                if (index >= link.Key && index < link.Key + link.Value.Length
                    && link.Key + link.Value.Length <= text.Length && text.Substring(link.Key, link.Value.Length) == link.Value)
                {
                    OnLinkClicked(new LinkClickedEventArgs(link.Value));
                    return;
                }
            }
        }
    }
}
