using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using dummyReader;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dummyReader.Tests
{
    /// <summary>Runs a test on a UI thread of its own, and reaches FormMain's controls as a user would.</summary>
    static class Ui
    {
        // Mono's Windows Forms posts background workers' completions to the first UI thread only, so
        // every test runs on this one.
        private static readonly BlockingCollection<Action> bodies = new BlockingCollection<Action>();

        static Ui()
        {
            // The log and the saved instances go to this test run's own application data folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "dummyReader-tests-" + Guid.NewGuid().ToString("N")));
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action body in bodies.GetConsumingEnumerable())
                {
                    body();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                bodies.Add(() =>
                {
                    try
                    {
                        Globals.exit = false;
                        Globals.instances.Clear();
                        body();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (null != error)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>Pumps the UI thread's messages until done, for a minute at most.</summary>
        public static void Until(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>A shown FormMain with these settings, once its loading worker has tested the connection.</summary>
        public static FormMain Open(Instance instance)
        {
            FormMain form = new FormMain();
            form.Settings(instance);
            form.Show();
            return Loaded(form);
        }

        /// <summary>Waits for the loading worker to have tested the connection: both outcomes set the status picture.</summary>
        public static FormMain Loaded(FormMain form)
        {
            Until(() => null != Field<PictureBox>(form, "pictureBoxDBStatus").Image);
            return form;
        }

        /// <summary>Clicks a button, closing the modal form it shows, or handing it to answer.</summary>
        public static void Click(FormMain form, string button, Action<Form> answer = null)
        {
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 100;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open.Modal)
                        {
                            (answer ?? (dialog => dialog.Close()))(open);
                            return;
                        }
                    }
                };
                timer.Start();
                // As a user would, the button's page is shown first: a hidden button can't be clicked.
                Button target = Field<Button>(form, button);
                Control page = target;
                while (!(page is TabPage))
                {
                    page = page.Parent;
                }
                ((TabControl)page.Parent).SelectedTab = (TabPage)page;
                target.PerformClick();
            }
        }

        public static Instance Settings(string name, string password, params string[] sheetIDs)
        {
            Instance instance = new Instance();
            instance.name = name;
            instance.MySQLServer = "localhost";
            instance.MySQLUserid = "tester";
            instance.MySQLPassword = password;
            instance.MysQLPort = "3306";
            instance.DatabaseName = "superticker";
            instance.clockInterval = 15;
            instance.enabled = true;
            instance.sheetIDs.AddRange(sheetIDs);
            return instance;
        }

        public const string ConnectionString = "server=localhost;user id=tester;password=tester;database=superticker";

        /// <summary>The first column of each row of a query on the test database, as text.</summary>
        public static string Query(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    string rows = string.Empty;
                    while (reader.Read())
                    {
                        rows += (rows.Length > 0 ? "\n" : string.Empty) + reader.GetValue(0);
                    }
                    return rows;
                }
            }
        }
    }
}
