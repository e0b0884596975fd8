using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace dummyReader
{
    /// <summary>
    /// The main window: it owns the instance windows and is what the user exits. The instances are
    /// saved at exit and each gets its window again at the next start. The instance windows are owned
    /// windows, not MDI children: Mono disposes an MDI child before its FormClosed, which then finds
    /// the sheet grid empty.
    /// </summary>
    public class FormInstances : Form
    {
        private const int WM_CLOSE = 0x0010;

        private static readonly string SavePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "dummyReader", "instances.xml");

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<Instance>));

        public FormInstances()
        {
            this.Text = "dummyReader";
            this.ClientSize = new Size(800, 600);

            MenuStrip menuStrip = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("&New Instance", null, (sender, e) => this.OpenInstance(null));
            fileMenu.DropDownItems.Add("E&xit", null, (sender, e) => this.Close());
            menuStrip.Items.Add(fileMenu);
            this.MainMenuStrip = menuStrip;
            this.Controls.Add(menuStrip);

            this.Load += this.FormInstances_Load;
            this.FormClosed += this.FormInstances_FormClosed;
        }

        /// <summary>A new, empty instance window, or one given the settings of a saved instance.</summary>
        public FormMain OpenInstance(Instance instance)
        {
            FormMain form = new FormMain();
            if (null != instance)
            {
                form.Settings(instance);
            }
            form.Show(this);
            return form;
        }

        protected override void WndProc(ref Message m)
        {
            // Closing this window is the application's exit. Globals.exit is set before any instance
            // window sees FormClosing, so none asks about deletion, and each is closed and keeps its
            // instance before this window saves them.
            if (WM_CLOSE == m.Msg)
            {
                Globals.exit = true;
                foreach (Form form in this.OwnedForms)
                {
                    form.Close();
                }
            }
            base.WndProc(ref m);
        }

        private void FormInstances_Load(object sender, EventArgs e)
        {
            List<Instance> saved = new List<Instance>();
            if (File.Exists(SavePath))
            {
                using (FileStream stream = File.OpenRead(SavePath))
                {
                    saved = (List<Instance>)serializer.Deserialize(stream);
                }
            }

            foreach (Instance instance in saved)
            {
                this.OpenInstance(instance);
            }
            if (0 == saved.Count)
            {
                this.OpenInstance(null);
            }
        }

        private void FormInstances_FormClosed(object sender, FormClosedEventArgs e)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
            using (FileStream stream = File.Create(SavePath))
            {
                serializer.Serialize(stream, Globals.instances);
            }
        }
    }
}
