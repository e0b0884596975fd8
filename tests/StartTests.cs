/*
 * Tests that the instances open in FormInstances are saved when it closes and opened again by a
 * new FormInstances. The globals are reset between the two starts, so the second start reads only
 * what was saved.
 */
using System.Linq;
using Xunit;

namespace dummyReader.Tests
{
    public class StartTests
    {
        [Fact]
        public void InstancesAreSavedAtExitAndOpenAgainAtTheNextStart()
        {
            Ui.Run(() =>
            {
                FormInstances first = new FormInstances();
                first.Show();
                // On its first start, FormInstances shows one owned form.
                Assert.Single(first.OwnedForms);
                // Loaded waits until the opened form's connection test has run.
                Ui.Loaded(first.OpenInstance(Ui.Settings("saved", "tester", "sheet-1", "sheet-2")));
                first.Close();

                // These are the same resets that Ui.Run makes before each test.
                Globals.exit = false;
                Globals.instances.Clear();
                FormInstances second = new FormInstances();
                second.Show();
                // Both the first form and the opened "saved" instance come back.
                Assert.Equal(2, second.OwnedForms.Length);
                Instance restored = second.OwnedForms.Cast<FormMain>().Select(f => f.GetInstance()).Single(i => i.name == "saved");
                // Every connection setting from Ui.Settings must come back unchanged, the password
                // included.
                Assert.Equal(new[] { "localhost", "tester", "tester", "3306", "superticker" },
                    new[] { restored.MySQLServer, restored.MySQLUserid, restored.MySQLPassword, restored.MysQLPort, restored.DatabaseName });
                Assert.Equal(new[] { "sheet-1", "sheet-2" }, restored.sheetIDs);
                Assert.True(restored.enabled);
                second.Close();
            });
        }
    }
}
