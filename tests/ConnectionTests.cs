/*
 * Tests FormMain's database connection button against a local MySQL database, and the source ID
 * lookup of SourceTracking. The form tests run through Ui.Run on the shared UI thread: each opens
 * a form with settings from Ui.Settings, clicks buttons as a user would, then checks the form's
 * private fields and the agent_status and data_source tables through Ui.Query. Each form test sets
 * Globals.exit before it closes its form.
 */
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using ReaderUtils;
using Xunit;

namespace dummyReader.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TestDBConnectWithTheRightPasswordBeatsAndFindsTheSource()
        {
            // Emptying both tables means the later queries see only rows this test writes;
            // Ui.Query gives an empty string when no row matches.
            Ui.Query("DELETE FROM agent_status");
            Ui.Query("DELETE FROM data_source");
            Ui.Run(() =>
            {
                // The form opens with the password "wrong", so its loading worker's connection
                // test fails, Read Now stays off and no status message is written.
                FormMain form = Ui.Open(Ui.Settings("connect-right", "wrong"));
                Assert.False(Ui.Field<Button>(form, "radButtonReadNow").Enabled);
                Assert.Equal(string.Empty, Ui.Query("SELECT message FROM agent_status"));

                // Changing the box before the click makes the button's test use the right
                // password.
                form.textBoxMysqlPassword.Text = "tester";
                Ui.Click(form, "radButtonTestDBConnect");
                Assert.True(Ui.Field<Button>(form, "radButtonReadNow").Enabled);
                // The row carries the ok flag, the message and the clockInterval of 15 that
                // Ui.Settings gives.
                Assert.Equal("1|Datafeed Active|15", Ui.Query("SELECT CONCAT_WS('|', ok, message, intervalMinutes) FROM agent_status"));
                // A successful connection is expected to register the Google Sheets source and
                // keep its ID in the form's dataSourceID field.
                Assert.Equal(Ui.Field<int>(form, "dataSourceID").ToString(), Ui.Query("SELECT ID FROM data_source WHERE name = 'Google Sheets'"));

                // Pausing the feed turns Read Now off again and the status message becomes
                // inactive.
                Ui.Click(form, "radButtonPlayPause");
                Assert.False(Ui.Field<Button>(form, "radButtonReadNow").Enabled);
                Assert.Equal("Datafeed Inactive", Ui.Query("SELECT message FROM agent_status"));
                Globals.exit = true;
                form.Close();
                // Closing with Globals.exit set is expected to leave ok at 0 with the closed
                // message.
                Assert.Equal("0|Application Closed", Ui.Query("SELECT CONCAT_WS('|', ok, message) FROM agent_status"));
            });
        }

        [Fact]
        public void TestDBConnectWithAWrongPasswordLogsTheError()
        {
            Ui.Run(() =>
            {
                // The form connects with the right password first, so only the button's test below
                // fails.
                FormMain form = Ui.Open(Ui.Settings("connect-wrong", "tester"));
                form.textBoxMysqlPassword.Text = "wrong";
                Ui.Click(form, "radButtonTestDBConnect");
                Assert.False(Ui.Field<Button>(form, "radButtonReadNow").Enabled);
                // The log entry carries the instance name, connect-wrong, so it can be told apart
                // from other tests' entries.
                Assert.Contains("WEB: connect-wrong: Error connecting to the database: ", File.ReadAllText(ErrorLog.CurrentLogPath));
                Globals.exit = true;
                form.Close();
            });
        }

        [Fact]
        public void GetSourceIdGivesTheSameIdForTheSameSource()
        {
            // No form is needed, so this test talks to the database directly, off the UI thread.
            using (MySqlConnection connection = new MySqlConnection(Ui.ConnectionString))
            {
                connection.Open();
                SourceTracking tracker = new SourceTracking(connection, "");
                // The first call makes or finds the source; the same arguments must give the same
                // ID again, and another name a different ID.
                int first = tracker.GetSourceId("Twice", "Test", SourceTracking.SourceType.Google, "http://localhost", null);
                Assert.Equal(first, tracker.GetSourceId("Twice", "Test", SourceTracking.SourceType.Google, "http://localhost", null));
                Assert.NotEqual(first, tracker.GetSourceId("Other", "Test", SourceTracking.SourceType.Google, "http://localhost", null));
            }
        }
    }
}
