/*
 * Builds a small fixed-size dialog entirely in code: a label with the product name and the
 * assembly version on two lines, and an OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace dummyReader
{
    /// <summary>The program's name and version.</summary>
    public class FormAbout : Form
    {
        public FormAbout()
        {
            Label labelName = new Label();
            // The 40-pixel height leaves room for both lines.
            labelName.Text = string.Format("{0}\r\nVersion {1}", Application.ProductName, typeof(FormAbout).Assembly.GetName().Version);
            labelName.Location = new Point(12, 12);
            labelName.Size = new Size(260, 40);

            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(197, 60);

            this.Text = "About";
            this.ClientSize = new Size(284, 95);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // With OK's DialogResult set, Enter or a click closes the dialog when it is shown
            // modally.
            this.AcceptButton = buttonOK;
            this.Controls.Add(labelName);
            this.Controls.Add(buttonOK);
        }
    }
}
