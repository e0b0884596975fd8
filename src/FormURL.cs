/*
 * Asks for a URL in a fixed dialog: OK copies the text box into Tag, and Enter and Escape act as
 * OK and Cancel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace dummyReader
{
    /// <summary>Asks for the URL of the published preferences; OK puts it into Tag.</summary>
    public class FormURL : Form
    {
        public FormURL()
        {
            Label labelURL = new Label();
            labelURL.Text = "Preferences URL:";
            labelURL.Location = new Point(12, 15);
            labelURL.AutoSize = true;

            // Only the OK handler keeps this box, so Tag is the one way out for its text.
            TextBox textBoxURL = new TextBox();
            textBoxURL.Location = new Point(110, 12);
            textBoxURL.Size = new Size(360, 20);

            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(314, 45);
            // Click runs before the DialogResult closes the form, so Tag holds the text once a
            // modal dialog returns OK; Enter also fires this through AcceptButton, and Cancel
            // leaves Tag null.
            buttonOK.Click += (sender, e) => this.Tag = textBoxURL.Text;

            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(395, 45);

            this.Text = "Get DB Info";
            this.ClientSize = new Size(482, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
            this.Controls.AddRange(new Control[] { labelURL, textBoxURL, buttonOK, buttonCancel });
        }
    }
}
