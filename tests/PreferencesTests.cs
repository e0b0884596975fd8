/*
 * Tests that Get DB Info fills the server and database boxes from a document only when its root
 * element is preferences. GetDBInfo clicks the button with a handler that types a file URL into
 * the URL dialog and accepts it, while any other modal form is closed. The test runs three URLs in
 * turn: a good document, one with a different root, and a missing file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dummyReader.Tests
{
    public class PreferencesTests
    {
        /// <summary>Get DB Info with this URL typed into its dialog; gives the server and database boxes.</summary>
        private static string GetDBInfo(FormMain form, string url)
        {
            // Ui.Click's timer hands each modal form it finds to this handler.
            Ui.Click(form, "radButtonGetDBInfo", dialog =>
            {
                if (dialog is FormURL)
                {
                    // Single throws unless the dialog has exactly one text box.
                    dialog.Controls.OfType<TextBox>().Single().Text = url;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
                else
                {
                    dialog.Close();
                }
            });
            // Joins both boxes as "server/database", for example "db.local/closings".
            return Ui.Field<TextBox>(form, "textBoxMysqlServer").Text + "/" + Ui.Field<TextBox>(form, "textBoxMysqlDatabase").Text;
        }

        [Fact]
        public void GetDBInfoFillsServerAndDatabaseOnlyFromAPreferencesDocument()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dummyReader-preferences-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "good.xml"), "<preferences><DBLocation>db.local</DBLocation><DBName>closings</DBName></preferences>");
            // This file holds the same elements as good.xml, but under a settings root.
            File.WriteAllText(Path.Combine(folder, "other.xml"), "<settings><DBLocation>other.local</DBLocation><DBName>other</DBName></settings>");
            Ui.Run(() =>
            {
                FormMain form = Ui.Open(Ui.Settings("preferences", "tester"));
                Assert.Equal("db.local/closings", GetDBInfo(form, new Uri(Path.Combine(folder, "good.xml")).AbsoluteUri));
                // The other root leaves the boxes with the values from good.xml.
                Assert.Equal("db.local/closings", GetDBInfo(form, new Uri(Path.Combine(folder, "other.xml")).AbsoluteUri));
                // A missing file also leaves the boxes unchanged.
                Assert.Equal("db.local/closings", GetDBInfo(form, new Uri(Path.Combine(folder, "missing.xml")).AbsoluteUri));
                // The boxes change while the instance that GetInstance returns still holds the
                // server from Ui.Settings.
                Assert.Equal("localhost", form.GetInstance().MySQLServer);
                Globals.exit = true;
                form.Close();
            });
        }
    }
}
