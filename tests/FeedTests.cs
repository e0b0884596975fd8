/*
 * Tests Read Now, which copies published spreadsheet rows into the closing tables. The constructor
 * points SHEETS_DIR at a fresh temporary folder, writes each spreadsheet tab there as a
 * tab-separated file under a header row, empties the closing tables and sets Globals.service to a
 * SheetsService with a default initializer. Each test opens a FormMain that names spreadsheet IDs,
 * presses Read Now through ReadNow, and compares the tables with the Rows query.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Google.Apis.Services;
using Google.Apis.Sheets.v4;
using MySql.Data.MySqlClient;
using Xunit;

namespace dummyReader.Tests
{
    public class FeedTests
    {
        /// <summary>
        /// Gives one line per institution: group, name, status, type (NULL where it has none),
        /// output, and 1 when its sourceID is the Google Sheets source's ID. Sorting by group, then
        /// name keeps the expected text stable; Bell Academy, with an empty Type cell, is expected
        /// to come out as NULL.
        /// </summary>
        private const string Rows = "SELECT CONCAT_WS('|', G.name, I.name, S.name, IFNULL(T.name, 'NULL'), I.output, I.sourceID = D.ID) " +
            "FROM closing_institution I JOIN closing_group G ON G.ID = I.groupID JOIN closing_status S ON S.ID = I.statusID " +
            "LEFT JOIN closing_institution_type T ON T.ID = I.typeID JOIN data_source D ON D.name = 'Google Sheets' ORDER BY G.name, I.name";

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder of tabs.
        /// </summary>
        private readonly string sheets = Path.Combine(Path.GetTempPath(), "dummyReader-sheets-" + Guid.NewGuid().ToString("N"));

        public FeedTests()
        {
            // The variable is process-wide; this holds up only because Ui turns off parallel test
            // runs.
            Environment.SetEnvironmentVariable("SHEETS_DIR", this.sheets);
            Globals.service = new SheetsService(new BaseClientService.Initializer());
            Ui.Query("DELETE FROM closing_institution");
            Ui.Query("DELETE FROM closing_group");
            Ui.Query("DELETE FROM closing_status");
            Ui.Query("DELETE FROM closing_institution_type");
            // Cedar School is marked No under Publish, so three of the four rows in the two tabs
            // are expected in the tables.
            this.Tab("good", "Schools", "Abbey School\tClosed\tSchool\tYes", "Bell Academy\tDelayed\t\tYes", "Cedar School\tClosed\tSchool\tNo");
            this.Tab("good", "Businesses", "Dock Works\tOpening late\tBusiness\tYes");
        }

        /// <summary>A tab of a spreadsheet, under a header row.</summary>
        private void Tab(string spreadsheet, string title, params string[] rows)
        {
            // CreateDirectory does nothing when the folder exists, so Tab can be called again to
            // add or rewrite a tab.
            Directory.CreateDirectory(Path.Combine(this.sheets, spreadsheet));
            // WriteAllLines overwrites the file, which lets a test change a tab between two reads.
            File.WriteAllLines(Path.Combine(this.sheets, spreadsheet, title + ".tsv"), new[] { "Institution\tStatus\tType\tPublish" }.Concat(rows));
        }

        /// <summary>Presses Read Now and waits for the feed worker to finish; gives the status box.</summary>
        private static string ReadNow(FormMain form)
        {
            Ui.Field<Button>(form, "radButtonReadNow").PerformClick();
            // Until pumps messages, so the worker's completion, posted to this UI thread, can run
            // and turn Play/Pause back on.
            Ui.Until(() => Ui.Field<Button>(form, "radButtonPlayPause").Enabled);
            return Ui.Field<TextBox>(form, "textBoxStatus").Text;
        }

        [Fact]
        public void ReadNowCopiesPublishedRowsThenUpdatesAndPrunesThem()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Open(Ui.Settings("feed", "tester", "good"));
                Assert.EndsWith("Feed read successfully.", ReadNow(form));
                // Cedar School is left out as unpublished, and each copied row is marked as output
                // and tied to the Google Sheets source.
                Assert.Equal("Businesses|Dock Works|Opening late|Business|1|1\n" +
                    "Schools|Abbey School|Closed|School|1|1\nSchools|Bell Academy|Delayed|NULL|1|1", Ui.Query(Rows));
                // Abbey School's ID is kept to check below that the second read updates its row in
                // place.
                string abbey = Ui.Query("SELECT ID FROM closing_institution WHERE name = 'Abbey School'");

                // In the rewritten Schools tab, Abbey School's status changes to Delayed and Bell
                // Academy is unpublished; the Businesses tab is unchanged.
                this.Tab("good", "Schools", "Abbey School\tDelayed\tSchool\tYes", "Bell Academy\tDelayed\t\tNo");
                Assert.EndsWith("Feed read successfully.", ReadNow(form));
                // The second read is expected to update Abbey School, remove Bell Academy and
                // leave Dock Works as it was.
                Assert.Equal("Businesses|Dock Works|Opening late|Business|1|1\nSchools|Abbey School|Delayed|School|1|1", Ui.Query(Rows));
                Assert.Equal(abbey, Ui.Query("SELECT ID FROM closing_institution WHERE name = 'Abbey School'"));
                // After a read the countdown is expected to start again from the 15-minute
                // clockInterval that Ui.Settings gives.
                Assert.Equal("15:00", Ui.Field<TextBox>(form, "textBoxClock").Text);
                Globals.exit = true;
                form.Close();
            });
        }

        [Fact]
        public void ReadNowInsertsWithoutASourceIdWhereTheTableHasNone()
        {
            // Without the column, the feed must insert rows without a source ID.
            Ui.Query("ALTER TABLE closing_institution DROP COLUMN sourceID");
            try
            {
                Ui.Run(() =>
                {
                    FormMain form = Ui.Open(Ui.Settings("feed", "tester", "good"));
                    Assert.EndsWith("Feed read successfully.", ReadNow(form));
                    Assert.Equal("3", Ui.Query("SELECT COUNT(*) FROM closing_institution"));
                    Globals.exit = true;
                    form.Close();
                });
            }
            finally
            {
                // The column is put back even when the test fails, because the other tests' Rows
                // query compares I.sourceID.
                Ui.Query("ALTER TABLE closing_institution ADD COLUMN sourceID INT NOT NULL");
            }
        }

        [Fact]
        public void TheCountdownRunsAgainAfterAReadThatEndedWhileTheDatabaseWasDown()
        {
            Ui.Run(() =>
            {
                FormMain form = Ui.Open(Ui.Settings("feed", "tester", "good"));
                using (MySqlConnection locker = new MySqlConnection(Ui.ConnectionString))
                {
                    // The read waits on the locked table until the database has been tested twice.
                    locker.Open();
                    // A write lock held on another connection makes the feed's query on
                    // closing_status wait.
                    new MySqlCommand("LOCK TABLES closing_status WRITE", locker).ExecuteNonQuery();
                    Ui.Field<Button>(form, "radButtonReadNow").PerformClick();
                    // The server's process list showing that query means the read has started and
                    // is blocked.
                    Ui.Until(() => "1" == Ui.Query("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE INFO LIKE 'SELECT ID, name FROm closing_status'"));
                    // Confirmed while the read runs: Read Now stays off until the read has ended.
                    Ui.Click(form, "radButtonTestDBConnect");
                    Assert.False(Ui.Field<Button>(form, "radButtonReadNow").Enabled);
                    // Then marked down, so the read ends while the database is down.
                    form.textBoxMysqlPassword.Text = "wrong";
                    Ui.Click(form, "radButtonTestDBConnect");
                    // Unlocking lets the blocked read finish while the form holds the database as
                    // down.
                    new MySqlCommand("UNLOCK TABLES", locker).ExecuteNonQuery();
                }
                Ui.Until(() => Ui.Field<Button>(form, "radButtonPlayPause").Enabled);
                form.textBoxMysqlPassword.Text = "tester";
                // Connecting again is expected to restart the countdown at 15:00, which the next
                // line waits for.
                Ui.Click(form, "radButtonTestDBConnect");
                Ui.Until(() => "15:00" == Ui.Field<TextBox>(form, "textBoxClock").Text);
                Globals.exit = true;
                form.Close();
            });
        }

        [Fact]
        public void AnUnknownSpreadsheetShowsItsErrorWhileTheOthersAreRead()
        {
            Ui.Run(() =>
            {
                // No tab files exist for "missing"; it comes before "good", so its failure must
                // not stop the next spreadsheet from being read.
                FormMain form = Ui.Open(Ui.Settings("feed", "tester", "missing", "good"));
                // The status box is expected to name the spreadsheet that failed.
                Assert.Contains("missing", ReadNow(form));
                Assert.Equal("3", Ui.Query("SELECT COUNT(*) FROM closing_institution"));
                Globals.exit = true;
                form.Close();
            });
        }
    }
}
