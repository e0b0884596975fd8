/*
 * Copies institution closing statuses from Google Sheets into MySQL tables on a repeating
 * countdown, and reports its state through heartbeats. Each timer tick lowers clockSeconds. At
 * zero the tick copies the grid's sheet IDs into sheetIDs and starts bgWorkerDatafeed, which opens
 * its own connection, wraps ReadFeed in BEGIN/COMMIT and leaves any error in errMsg for
 * RunWorkerCompleted to report before restarting the countdown. A second connection pair
 * (dbConnGUI/dbCommandGUI) serves the startup check and the Test button; through ToggleDBStatus it
 * also fetches the source ID and checks whether closing_institution has a sourceID column.
 * Settings and GetInstance move configuration in and out of Instance objects, and FormClosed
 * appends the form's settings to Globals.instances when Globals.exit is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MineRia;
using Google.Apis.Sheets.v4.Data;
using Google.Apis.Sheets.v4;
using Telerik.WinControls.Data;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using ReaderUtils;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Set while Load writes the interval control, so
        /// numericUpDownDatafeedInterval_ValueChanged does not overwrite clockInterval or restart
        /// the countdown.
        /// </summary>
        private bool ignoreEvents = false;
        /// <summary>
        /// Whether the datafeed is switched on. Together with dbOK it decides whether the timer and
        /// the Read Now button are enabled.
        /// </summary>
        private bool enabled = false;
        /// <summary>
        /// Result of the last connection check, from either the startup loader or the Test button.
        /// ToggleEnabledStatus and FormClosed send heartbeats only while this is true.
        /// </summary>
        private bool dbOK = false;

        /// <summary>
        /// Used only by the datafeed worker. DBInit replaces the connection on every read, while
        /// the command object is kept and pointed at the new connection.
        /// </summary>
        private MySqlConnection dbConn;
        /// <summary>
        /// Used by the startup loader, the Test button and the queries inside ToggleDBStatus, so
        /// those never share a connection with a running read.
        /// </summary>
        private MySqlConnection dbConnGUI;
        private MySqlCommand dbCommand;
        private MySqlCommand dbCommandGUI;

        /// <summary>
        /// Replaced in ToggleDBStatus: built from the current settings when the database check
        /// passes, and default-constructed when it fails.
        /// </summary>
        private AgentStatus agentStatus = new AgentStatus();

        /// <summary>
        /// instanceName prefixes every error log line. originalInstanceName keeps the title the
        /// form had when it loaded.
        /// </summary>
        private string instanceName = string.Empty;
        private string originalInstanceName = string.Empty;

        /// <summary>
        /// Defaults that Settings or the Test button replace. The port is kept as text and parsed
        /// only when AgentStatus is built.
        /// </summary>
        private string MySQLServer = "localhost";
        private string MySQLUserid = "Updater";
        private string MySQLPassword = "YOUR_PASSWORD";
        private string MySQLPort = "3306";
        private string DatabaseName = "superticker";

        /// <summary>
        /// Minutes between reads. The countdown restarts at clockInterval * 60 seconds, so 15 gives
        /// 900.
        /// </summary>
        private int clockInterval = 15;
        /// <summary>
        /// Sheet IDs used by reads and saved with the instance. The grid is the editable copy, and
        /// this list is refilled from the grid's first column before each read and on close.
        /// </summary>
        private List<string> sheetIDs = new List<string>();

        /// <summary>
        /// Written into new institution rows only when dataSourceIDExists is true. It stays 0 when
        /// the lookup in ToggleDBStatus fails.
        /// </summary>
        private int dataSourceID = 0;
        private bool dataSourceIDExists;

        /// <summary>
        /// An empty value means success. Worker-thread code writes it, RunWorkerCompleted reads it,
        /// and the tick clears it before each read.
        /// </summary>
        private string errMsg = string.Empty;

        /// <summary>
        /// Backing field for clockSeconds. It holds 300 only until Load sets it from clockInterval.
        /// </summary>
        private int _clockSeconds = 300;

        private readonly object locker = new object();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxMysqlDatabase;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.TextBox textBoxMysqlPassword;
        public System.Windows.Forms.TextBox textBoxMysqlUserid;
        private System.Windows.Forms.TextBox textBoxMysqlServer;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBoxDBStatus;
        private System.Windows.Forms.Timer timerDatafeed;
        private System.Windows.Forms.NumericUpDown numericUpDownDatafeedInterval;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBoxStatus;
        private System.Windows.Forms.TextBox textBoxClock;
        private System.ComponentModel.BackgroundWorker bgWorkerDatafeed;
        private System.ComponentModel.BackgroundWorker bgWorkerLoading;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBoxInstance;
        private System.Windows.Forms.Label label1;
        private Telerik.WinControls.UI.RadPageView radPageViewMain;
        private Telerik.WinControls.UI.RadPageViewPage radPageRun;
        private Telerik.WinControls.UI.RadPageViewPage radPageSetup;
        private Telerik.WinControls.UI.RadButton radButtonTestDBConnect;
        private Telerik.WinControls.UI.RadButton radButtonReadNow;
        private Telerik.WinControls.UI.RadButton radButtonPlayPause;
        private System.Windows.Forms.ImageList imageListControls;
        private System.Windows.Forms.ImageList imageListStatus;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
        private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
        private Telerik.WinControls.UI.RadPageViewPage radPageSheets;
        private Telerik.WinControls.UI.RadGridView radGridSheets;
        private Telerik.WinControls.UI.RadButton radButtonGetDBInfo;

        /// <summary>
        /// One sheet row chosen for output: the institution, status and type from columns A to C,
        /// as strings.
        /// </summary>
        class _Closing
        {
            public string institution = string.Empty;
            public string status = string.Empty;
            public string instType = string.Empty;
        }

        /// <summary>
        /// Every write also shows the count as minutes:seconds, so 125 shows as "2:05". All writers
        /// here run on the UI thread, because the setter touches a control.
        /// </summary>
        private int clockSeconds
        {
            get
            {
                return _clockSeconds;
            }
            set
            {
                _clockSeconds = value;
                this.textBoxClock.Text = string.Format("{0}:{1:00}", _clockSeconds / 60, _clockSeconds % 60);
            }
        }

        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load copies the fields into the controls. Values that Settings supplies after Load reach
        /// the fields but not the server, database, user or password boxes, apart from the instance
        /// name.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            originalInstanceName = this.Text;

            // The guard stops ValueChanged from resetting clockInterval while the control is being
            // filled in.
            ignoreEvents = true;
            this.clockSeconds = this.clockInterval * 60;
            this.numericUpDownDatafeedInterval.Value = this.clockInterval;
            ignoreEvents = false;

            // Objects are created up front so State checks and Close calls have something to act
            // on before DBInit or DBInitGUI replace the connections.
            dbConn = new MySqlConnection();
            dbCommand = new MySqlCommand();
            dbConnGUI = new MySqlConnection();
            dbCommandGUI = new MySqlCommand();

            // The port has no text box, so it keeps whatever value Settings supplied.
            this.textBoxMysqlServer.Text = MySQLServer;
            this.textBoxMysqlDatabase.Text = DatabaseName;
            this.textBoxMysqlUserid.Text = MySQLUserid;
            this.textBoxMysqlPassword.Text = MySQLPassword;

            // One grid row is added per saved sheet ID, with the ID in the row's first cell.
            foreach (string id in sheetIDs)
            {
                this.radGridSheets.Rows.AddNew();
                this.radGridSheets.Rows[this.radGridSheets.Rows.Count - 1].Cells[0].Value = id;
            }

            // The connection check runs off the UI thread. Its completion sets the database status
            // and then the enabled state, and that is what starts the timer.
            bgWorkerLoading.RunWorkerAsync();
        }

        /// <summary>
        /// The heartbeat marks the agent as stopped. Refreshing sheetIDs from the grid first means
        /// the saved instance reflects the user's edits. The instance is saved only when
        /// Globals.exit is set; otherwise FormClosing has already confirmed that the instance is
        /// being deleted.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (dbOK)
            {
                this.agentStatus.HeartBeat(false, "Application Closed", 0);
            }

            this.sheetIDs.Clear();
            for (int i = 0; i < this.radGridSheets.Rows.Count; i++)
            {
                this.sheetIDs.Add((string)this.radGridSheets.Rows[i].Cells[0].Value);
            }

            if (Globals.exit)
            {
                Instance instance = new Instance();
                instance.name = this.instanceName;
                instance.MySQLServer = this.MySQLServer;
                instance.MySQLUserid = this.MySQLUserid;
                instance.MySQLPassword = this.MySQLPassword;
                instance.MysQLPort = this.MySQLPort;
                instance.DatabaseName = this.DatabaseName;
                instance.clockInterval = this.clockInterval;
                instance.enabled = this.enabled;
                instance.sheetIDs = this.sheetIDs;
                Globals.instances.Add(instance);
            }
        }

        /// <summary>
        /// Snapshot of the current fields. Its sheetIDs is the same list object, filled from the
        /// grid at the last tick or close rather than at this call.
        /// </summary>
        public Instance GetInstance()
        {
            Instance instance = new Instance();
            instance.name = this.instanceName;
            instance.MySQLServer = this.MySQLServer;
            instance.MySQLUserid = this.MySQLUserid;
            instance.MySQLPassword = this.MySQLPassword;
            instance.MysQLPort = this.MySQLPort;
            instance.DatabaseName = this.DatabaseName;
            instance.clockInterval = this.clockInterval;
            instance.enabled = this.enabled;
            instance.sheetIDs = this.sheetIDs;
            return instance;
        }

        /// <summary>
        /// The instance name goes through the InstanceName setter, which updates the title and the
        /// text box. Every other value is only stored in a field.
        /// </summary>
        public void Settings(Instance instance)
        {
            this.InstanceName = instance.name;
            this.MySQLServer = instance.MySQLServer;
            this.MySQLUserid = instance.MySQLUserid;
            this.MySQLPassword = instance.MySQLPassword;
            this.MySQLPort = instance.MysQLPort;
            this.DatabaseName = instance.DatabaseName;
            this.clockInterval = instance.clockInterval;
            this.enabled = instance.enabled;
            this.sheetIDs = instance.sheetIDs;
        }

        /// <summary>
        /// Write-only property. Reading the name happens through the instanceName field.
        /// </summary>
        public string InstanceName
        {
            set
            {
                // set the form's title bar and instance name textbox
                this.instanceName = this.textBoxInstance.Text = this.Text = value;
            }
        }

        /// <summary>
        /// Builds a fresh connection with a 30-second connect timeout and a 60-second command
        /// timeout. Each statement in a read sets dbCommand.CommandText and runs on this
        /// connection.
        /// </summary>
        private void DBInit()
        {
            string connectionString = String.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60",
                this.MySQLServer, this.MySQLUserid, this.MySQLPassword, this.DatabaseName, this.MySQLPort);
            this.dbConn = new MySqlConnection(connectionString);

            this.dbCommand.CommandType = CommandType.Text;
            this.dbCommand.Connection = this.dbConn;
        }

        /// <summary>
        /// Opens the connection only if it is not already open. On failure it logs the error and
        /// returns false instead of throwing.
        /// </summary>
        private bool DBConnect()
        {
            try
            {
                if (this.dbConn.State != ConnectionState.Open)
                {
                    dbConn.Open();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: Error connecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only if Close throws, after logging the error.
        /// </summary>
        public bool DBDisconnect()
        {
            try
            {
                this.dbConn.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: Error disconnecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the current fields, which the Test button fills from the text boxes just before
        /// calling this.
        /// </summary>
        private void DBInitGUI()
        {
            string connectionString = String.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60",
                MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
            dbConnGUI = new MySqlConnection(connectionString);

            this.dbCommandGUI.CommandType = CommandType.Text;
            this.dbCommandGUI.Connection = dbConnGUI;
        }

        /// <summary>
        /// Same open-if-needed and log-on-failure rule as DBConnect, applied to the GUI connection.
        /// </summary>
        private bool DBConnectGUI()
        {
            try
            {
                if (this.dbConnGUI.State != ConnectionState.Open)
                {
                    this.dbConnGUI.Open();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: Error connecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        public bool DBDisconnectGUI()
        {
            try
            {
                this.dbConnGUI.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: Error disconnecting to the database: {1}", this.instanceName, ex.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The button image switches between the two states. A heartbeat is sent only while the
        /// database is known to be reachable. Turning the feed off stops the countdown without
        /// resetting it, so turning it back on resumes from the same number.
        /// </summary>
        private void ToggleEnabledStatus(bool ok)
        {
            this.enabled = ok;

            if (ok)
            {
                this.radButtonPlayPause.ImageIndex = 3;
                if (this.dbOK)
                {
                    this.agentStatus.HeartBeat(true, "Datafeed Active", this.clockInterval);
                }
            }
            else
            {
                this.radButtonPlayPause.ImageIndex = 0;
                if (this.dbOK)
                {
                    this.agentStatus.HeartBeat(true, "Datafeed Inactive", this.clockInterval);
                }
            }
            // The timer and Read Now run only when both flags are true.
            this.timerDatafeed.Enabled = this.radButtonReadNow.Enabled = this.dbOK && this.enabled;
        }

        /// <summary>
        /// Records the connection result and updates the status image. On success it also rebuilds
        /// AgentStatus, sends a heartbeat, and looks up the source ID and sourceID column through
        /// dbConnGUI.
        /// </summary>
        private void ToggleDBStatus(bool ok)
        {
            this.dbOK = ok;

            if (ok)
            {
                int convertedPort = 3306;
                Int32.TryParse(this.MySQLPort, out convertedPort);
                // Rebuilt from the current settings so heartbeats go to the database that was just
                // checked.
                this.agentStatus = new AgentStatus(this.MySQLServer, convertedPort, this.DatabaseName, this.MySQLUserid, this.MySQLPassword);
                this.pictureBoxDBStatus.Image = this.imageListStatus.Images[0];
                if (this.enabled)
                {
                    this.agentStatus.HeartBeat(true, "Datafeed Active", this.clockInterval);
                }
                else
                {
                    this.agentStatus.HeartBeat(true, "Datafeed Inactive", this.clockInterval);
                }

                // Reset before the lookup so a failed lookup leaves 0, not the ID from an earlier
                // check.
                this.dataSourceID = 0;
                try
                {
                    // This uses dbConnGUI, so callers must have it open; both callers close it
                    // afterwards. If it fails, dataSourceID stays 0 and the sourceID check below is
                    // skipped, so dataSourceIDExists keeps its last value (false at first).
                    SourceTracking tracker = new SourceTracking(this.dbConnGUI, "");
                    dataSourceID = tracker.GetSourceId("Google Sheets", "Google", SourceTracking.SourceType.Google, "http://google.com", null);

                    // Looks in the schema of the current database. A matching row means the
                    // sourceID column exists, and ReadFeed then adds it to inserts.
                    this.dbCommandGUI.CommandText = "SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND TABLE_NAME='closing_institution' AND column_name='sourceID'";
                    MySqlDataReader reader = this.dbCommandGUI.ExecuteReader();
                    this.dataSourceIDExists = reader.HasRows;
                    reader.Close();
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, ex.Message));
                }
            }
            else
            {
                // RunWorkerCompleted still calls HeartBeat on this default object after a read.
                this.agentStatus = new AgentStatus();
                this.pictureBoxDBStatus.Image = this.imageListStatus.Images[1];
            }
            // While a read runs, RunWorkerCompleted restarts the countdown and Read Now.
            this.timerDatafeed.Enabled = this.radButtonReadNow.Enabled = this.dbOK && this.enabled && !this.bgWorkerDatafeed.IsBusy;
        }

        /// <summary>
        /// Copies the server, database, user and password boxes into the fields, then checks them
        /// on the GUI connection.
        /// </summary>
        private void buttonTestDBConnect_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.MySQLServer = this.textBoxMysqlServer.Text;
            this.DatabaseName = this.textBoxMysqlDatabase.Text;
            this.MySQLUserid = this.textBoxMysqlUserid.Text;
            this.MySQLPassword = this.textBoxMysqlPassword.Text;

            this.DBInitGUI();
            if (!this.DBConnectGUI())
            {
                this.ToggleDBStatus(false);
                MessageBox.Show("Could not connect to database.");
            }
            else
            {
                // ToggleDBStatus runs while the connection is still open, because it queries
                // through dbConnGUI. The connection is closed afterwards.
                this.ToggleDBStatus(true);
                MessageBox.Show("Successful connection to database.");
                this.DBDisconnectGUI();
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A read starts only when the count reaches zero. The timer stops first and both buttons
        /// are disabled so no second read can start while the worker is busy; RunWorkerAsync on a
        /// busy BackgroundWorker throws.
        /// </summary>
        private void timerDatafeed_Tick(object sender, EventArgs e)
        {
            this.clockSeconds--;
            // A read that ends while the database is down leaves the count at 0, so the first tick
            // after the connection is confirmed again goes below 0 and reads.
            if (this.clockSeconds <= 0)
            {
                this.timerDatafeed.Stop();
                this.radButtonPlayPause.Enabled = this.radButtonReadNow.Enabled = false;
                // "Reading Feed" is shown, then errMsg is cleared so RunWorkerCompleted can treat
                // an empty value as success.
                errMsg = "Reading Feed";
                this.textBoxStatus.Text = string.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
                errMsg = string.Empty;
                // The grid is copied on the UI thread so the worker reads only the list, never the
                // grid.
                this.sheetIDs.Clear();
                for (int i = 0; i < this.radGridSheets.Rows.Count; i++)
                {
                    this.sheetIDs.Add((string)this.radGridSheets.Rows[i].Cells[0].Value);
                }

                this.bgWorkerDatafeed.RunWorkerAsync();
            }
        }

        /// <summary>
        /// An empty errMsg becomes "Feed read successfully." and a true heartbeat. Otherwise the
        /// last error is sent with a false heartbeat and logged.
        /// </summary>
        private void backgroundWorkerDatafeed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (errMsg.Length == 0)
            {
                this.errMsg = "Feed read successfully.";
                this.agentStatus.HeartBeat(true, this.errMsg, this.clockInterval);
            }
            else
            {
                this.agentStatus.HeartBeat(false, this.errMsg, this.clockInterval);
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, errMsg));
            }

            this.textBoxStatus.Text = string.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
            // The countdown restarts at the full interval only if the feed is still on and the
            // database is still marked reachable. Play/Pause is re-enabled either way.
            if (this.dbOK && this.enabled)
            {
                this.clockSeconds = this.clockInterval * 60;
                this.timerDatafeed.Start();
                this.radButtonReadNow.Enabled = true;
            }
            this.radButtonPlayPause.Enabled = true;

        }

        /// <summary>
        /// Runs on the worker thread. A failed connect records its message and returns without
        /// reading. Failures of BEGIN or COMMIT are logged but leave errMsg unchanged.
        /// </summary>
        private void backgroundWorkerDatafeed_DoWork(object sender, DoWorkEventArgs e)
        {
            this.DBInit();
            if (!this.DBConnect())
            {
                this.errMsg = "Could not connect to database.";
                return;
            }

            try
            {
                // BEGIN starts a transaction on this connection, so ReadFeed's writes are
                // committed together below.
                this.dbCommand.CommandText = "BEGIN";
                this.dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, ex.Message));
            }

            this.ReadFeed();

            try
            {
                // ReadFeed catches its own errors and returns normally, so COMMIT runs after any
                // read. Writes made before an error are kept.
                this.dbCommand.CommandText = "COMMIT";
                this.dbCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, ex.Message));
            }

            this.DBDisconnect();
        }

        /// <summary>
        /// For each sheet ID, every tab is a group. Rows A2:D are read and filtered, the group is
        /// found or created, each kept row updates or inserts its institution, and any institution
        /// of that group without a kept row is deleted. So changing a row's column D from "Yes" to
        /// anything else removes that institution from the table on the next read.
        /// </summary>
        private void ReadFeed()
        {
            // With no IDs nothing runs, and errMsg stays empty, so the read is reported as a
            // success.
            if (this.sheetIDs.Count == 0)
            {
                return;
            }

            MySqlDataReader reader;

            // get statuses
            Dictionary<string, int> statusDict = new Dictionary<string, int>();
            Dictionary<string, int> instTypeDict = new Dictionary<string, int>();
            // New institutions get a sourceID only where closing_institution has that column.
            string sourceColumn = this.dataSourceIDExists ? ", sourceID" : string.Empty;
            string sourceValue = this.dataSourceIDExists ? ", " + this.dataSourceID : string.Empty;
            // Both lookups are loaded once per read and grow as new names are inserted. A name that
            // appears twice in a table keeps the last ID read.
            try
            {
                this.dbCommand.CommandText = "SELECT ID, name FROm closing_status";
                reader = this.dbCommand.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        statusDict[reader.GetString(1)] = reader.GetInt32(0);
                    }
                }
                reader.Close();

                this.dbCommand.CommandText = "SELECT ID, name FROM closing_institution_type";
                reader = this.dbCommand.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        instTypeDict[reader.GetString(1)] = reader.GetInt32(0);
                    }
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                // If a lookup fails, reading carries on with whatever names were loaded, and the
                // message is kept for the completion report.
                ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, ex.Message));
                this.errMsg = ex.Message;
            }

            // Each sheet ID has its own try block. An error logs and records its message, then the
            // loop moves on to the next ID, so errMsg ends with the last error.
            foreach (string sheetID in sheetIDs)
            {
                try
                {
                    // Blank grid rows give null or empty IDs, which are skipped.
                    if ((null != sheetID) && (sheetID.Length > 0))
                    {
                        Spreadsheet spreadSheet = null;
                        try
                        {
                            // Fetches the spreadsheet itself to get its list of tabs.
                            spreadSheet = Globals.service.Spreadsheets.Get(sheetID).Execute();
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, ex.Message));
                            this.errMsg = ex.Message;
                        }

                        // If the fetch failed, spreadSheet stays null and this ID is skipped.
                        if (null != spreadSheet)
                        {

                            foreach (Sheet sheet in spreadSheet.Sheets)
                            {
                                // Both collections are rebuilt for each tab.
                                List<_Closing> closingList = new List<_Closing>();
                                Dictionary<string, int> institutionDict = new Dictionary<string, int>();

                                // The tab title is both the group name and the range prefix. A tab
                                // named Schools reads "Schools!A2:D", which skips header row 1 and
                                // takes four columns.
                                string groupName = sheet.Properties.Title;
                                string range = groupName + "!A2:D";

                                SpreadsheetsResource.ValuesResource.GetRequest gr = Globals.service.Spreadsheets.Values.Get(sheetID, range);
                                ValueRange resp = gr.Execute();
                                IList<IList<Object>> values = resp.Values;
                                if (values != null && values.Count > 0)
                                {
                                    foreach (var row in values)
                                    {
                                        // Rows with fewer than four cells are skipped. The Sheets
                                        // API leaves out trailing empty cells, so a row with a
                                        // blank column D ends up here.
                                        if (4 == row.Count)
                                        {
                                            _Closing closing = new _Closing();

                                            // Institution and status must be non-empty, the type
                                            // may be empty, and column D must equal "Yes" exactly.
                                            // ("Lincoln", "Closed", "", "Yes") is kept with no
                                            // type; "yes" in column D drops the row.
                                            closing.institution = (string)row[0];
                                            if (0 != closing.institution.Length)
                                            {
                                                closing.status = (string)row[1];
                                                if (0 != closing.status.Length)
                                                {
                                                    closing.instType = (string)row[2];
                                                    if ("Yes" == (string)row[3]) // output flag
                                                    {
                                                        closingList.Add(closing);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The group is matched by exact name, escaped with
                                // MySqlHelper.EscapeString before it goes into the SQL.
                                int groupID = 0;
                                dbCommand.CommandText = string.Format("SELECT ID FROM closing_group WHERE name='{0}'", MySqlHelper.EscapeString(groupName));
                                reader = dbCommand.ExecuteReader();
                                // For an existing group, its institutions are loaded keyed by
                                // name. When names repeat, the first ID read is kept.
                                if (reader.HasRows)
                                {
                                    reader.Read();
                                    groupID = reader.GetInt32(0);
                                    reader.Close();

                                    dbCommand.CommandText = string.Format("SELECT I.ID, I.name FROM closing_institution I, closing_group G " +
                                        "WHERE I.groupID = G.ID AND G.name = '{0}'",
                                        MySqlHelper.EscapeString(groupName));
                                    reader = dbCommand.ExecuteReader();
                                    if (reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            int ID = reader.GetInt32(0);
                                            string name = reader.GetString(1);
                                            if (!institutionDict.ContainsKey(name))
                                            {
                                                institutionDict.Add(name, ID);
                                            }
                                        }
                                    }
                                    reader.Close();
                                }
                                else
                                {
                                    // A new group gets the same name and broadcastName. No
                                    // institutions are loaded, so the delete pass below removes
                                    // nothing for it.
                                    reader.Close();
                                    dbCommand.CommandText = string.Format("INSERT INTO closing_group (name, broadcastName) VALUES ('{0}', '{0}')", MySqlHelper.EscapeString(groupName));
                                    dbCommand.ExecuteNonQuery();
                                    groupID = (int)dbCommand.LastInsertedId;
                                }

                                foreach (_Closing closing in closingList)
                                {

                                    // status
                                    int statusID;
                                    // Statuses match by exact name. An unknown status is inserted
                                    // and added to the dictionary so later rows in this read reuse
                                    // its ID.
                                    if (!statusDict.TryGetValue(closing.status, out statusID))
                                    {
                                        dbCommand.CommandText = string.Format("INSERT INTO closing_status (name) VALUES ('{0}')", MySqlHelper.EscapeString(closing.status));
                                        dbCommand.ExecuteNonQuery();
                                        statusID = (int)dbCommand.LastInsertedId;
                                        statusDict.Add(closing.status, statusID);
                                    }

                                    // instType
                                    int instTypeID = 0;
                                    // An empty type leaves instTypeID at 0, which is written as
                                    // typeID NULL. A known type is filled in by TryGetValue; an
                                    // unknown one is inserted.
                                    if (closing.instType.Length > 0 && !instTypeDict.TryGetValue(closing.instType, out instTypeID))
                                    {
                                        dbCommand.CommandText = string.Format("INSERT INTO closing_institution_type (name, broadcastName) VALUES ('{0}', '{0}')", MySqlHelper.EscapeString(closing.instType));
                                        dbCommand.ExecuteNonQuery();
                                        instTypeID = (int)dbCommand.LastInsertedId;
                                        instTypeDict.Add(closing.instType, instTypeID);
                                    }

                                    // institution
                                    int instID = 0;
                                    // A matched institution is removed from the dictionary so the
                                    // delete pass below spares it.
                                    if (institutionDict.TryGetValue(closing.institution, out instID))
                                    {
                                        institutionDict.Remove(closing.institution);
                                        if (0 == instTypeID)
                                        {
                                            // Sets output, status and type only. The row's group
                                            // and sourceID are left as they were.
                                            this.dbCommand.CommandText = string.Format("UPDATE closing_institution SET output=1, statusID={0}, typeID=NULL WHERE ID={1}", statusID, instID);
                                        }
                                        else
                                        {
                                            this.dbCommand.CommandText = string.Format("UPDATE closing_institution SET output=1, statusID={0}, typeID={1} WHERE ID={2}", statusID, instTypeID, instID);
                                        }
                                        this.dbCommand.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        if (0 == instTypeID)
                                        {
                                            // sourceColumn and sourceValue fill the last
                                            // placeholders. With the column present, the group 5
                                            // and the source 7, the end reads "groupID, sourceID)
                                            // VALUES ('Name', 2, 1, NULL, 5, 7)".
                                            this.dbCommand.CommandText = string.Format("INSERT INTO closing_institution (name, statusID, output, typeID, groupID{3}) VALUES ('{0}', {1}, 1, NULL, {2}{4})",
                                                MySqlHelper.EscapeString(closing.institution), statusID, groupID, sourceColumn, sourceValue);
                                        }
                                        else
                                        {
                                            this.dbCommand.CommandText = string.Format("INSERT INTO closing_institution (name, statusID, output, typeID, groupID{4}) VALUES ('{0}', {1}, 1, {2}, {3}{5})",
                                                MySqlHelper.EscapeString(closing.institution), statusID, instTypeID, groupID, sourceColumn, sourceValue);
                                        }
                                        this.dbCommand.ExecuteNonQuery();
                                    }
                                }

                                // delete whats left in the dict
                                foreach (int id in institutionDict.Values)
                                {
                                    this.dbCommand.CommandText = string.Format("DELETE FROM closing_institution WHERE ID={0}", id);
                                    this.dbCommand.ExecuteNonQuery();
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.WEB, string.Format("{0}: {1}", this.instanceName, ex.Message));
                    this.errMsg = ex.Message;
                }
            }
        }

        /// <summary>
        /// Setting the count to 1 and calling the tick directly brings it to 0, so a read starts at
        /// once. This button is enabled only while the timer runs.
        /// </summary>
        private void buttonReadNow_Click(object sender, EventArgs e)
        {
            this.clockSeconds = 1;
            this.timerDatafeed_Tick(null, null);
        }

        /// <summary>
        /// The outcome is judged by connection state in RunWorkerCompleted, not by DBConnectGUI's
        /// return value.
        /// </summary>
        private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            this.DBInitGUI();
            this.DBConnectGUI();
        }

        /// <summary>
        /// ToggleDBStatus(true) runs before the disconnect because it queries through dbConnGUI.
        /// ToggleEnabledStatus then applies the enabled flag loaded by Settings, which sets the
        /// button image and starts the timer when both flags allow it.
        /// </summary>
        private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.dbConnGUI.State == ConnectionState.Open)
            {
                this.ToggleDBStatus(true);
                this.DBDisconnectGUI();
            }
            else
            {
                this.ToggleDBStatus(false);
            }

            this.ToggleEnabledStatus(this.enabled);
        }

        /// <summary>
        /// A new interval restarts the countdown from the full value, so 5 minutes shows 5:00.
        /// Changes made while Load fills the control are ignored.
        /// </summary>
        private void numericUpDownDatafeedInterval_ValueChanged(object sender, EventArgs e)
        {
            if (this.ignoreEvents)
            {
                return;
            }

            this.clockInterval = (int)this.numericUpDownDatafeedInterval.Value;
            this.clockSeconds = this.clockInterval * 60;
        }

        /// <summary>
        /// Same toggle as the Play/Pause button.
        /// </summary>
        private void pictureBoxEnabled_Click(object sender, EventArgs e)
        {
            ToggleEnabledStatus(!this.enabled);
        }

        private void readTodaysLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ErrorLog.ShowCurrentLog();
        }

        private void reportABugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(@"http://support.vendor.example");
        }

        private void contactSelveTraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(@"http://www.vendor.example/Company/Contact-Us");
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAbout formAbout = new FormAbout();
            formAbout.ShowDialog();
        }

        /// <summary>
        /// Closing this way goes through FormClosing, which asks for confirmation unless
        /// Globals.exit is set.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void textBoxInstance_TextChanged(object sender, EventArgs e)
        {
            // Keeps the title bar and instanceName in step with the text box. The InstanceName
            // setter also writes the box, which raises this handler again with the same value.
            this.instanceName = this.Text = this.textBoxInstance.Text;
        }


        /// <summary>
        /// auto populate the database information
        /// </summary>
        private void radButtonGetDBInfo_Click(object sender, EventArgs e)
        {
            // The dialog's Tag is read as a URL string for FlowConnect. Its DBLocation and DBName
            // preferences fill only the server and database boxes; the fields change once the Test
            // button copies the boxes in.
            FormURL dlg = new FormURL();
            if (DialogResult.OK == dlg.ShowDialog())
            {
                FlowConnect dbLocator = new FlowConnect((string)dlg.Tag);
                if (null != dbLocator)
                {
                    var prefs = dbLocator.GetPreferences();

                    String dbLocation = prefs.GetValue("DBLocation");
                    String dbName = prefs.GetValue("DBName");

                    // Both values must be non-empty, otherwise the text boxes are left unchanged.
                    if (0 < dbLocation.Length && 0 < dbName.Length)
                    {
                        this.textBoxMysqlServer.Text = dbLocation;
                        this.textBoxMysqlDatabase.Text = dbName;
                    }
                    else
                    {
                        MessageBox.Show("Couldn't get attributes from that url");
                    }
                }
                else
                {
                    MessageBox.Show("Couldn't get attributes from that url");
                }
            }
        }


        /// <summary>
        /// When Globals.exit is not set, closing means deleting this instance and needs a Yes.
        /// Answering No cancels the close. When it is set, the form closes without asking and
        /// FormClosed saves the instance.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Globals.exit)
            {
                return;
            }

            if (DialogResult.No == MessageBox.Show("Are you sure you want to delete this instance?", "Delete Instance", MessageBoxButtons.YesNo))
            {
                e.Cancel = true;
            }
        }

        private void radButtonPlayPause_Click(object sender, EventArgs e)
        {
            this.ToggleEnabledStatus(!this.enabled);
        }

        /// <summary>
        /// Disposes the designer's component container, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
