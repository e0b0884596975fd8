namespace dummyReader
{
    partial class FormMain
    {
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readTodaysLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportABugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactSelveTraToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;

        /// <summary>
        /// The three pages Run, Setup and Sheets, and the menu. The images are plain placeholder
        /// squares, strips embedded in the assembly: controls.png (0 play, 3 pause) and status.png
        /// (0 connected, 1 not connected).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readTodaysLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportABugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactSelveTraToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radPageViewMain = new Telerik.WinControls.UI.RadPageView();
            this.radPageRun = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageSetup = new Telerik.WinControls.UI.RadPageViewPage();
            this.radPageSheets = new Telerik.WinControls.UI.RadPageViewPage();
            this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
            this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
            this.radButtonPlayPause = new Telerik.WinControls.UI.RadButton();
            this.radButtonReadNow = new Telerik.WinControls.UI.RadButton();
            this.radButtonTestDBConnect = new Telerik.WinControls.UI.RadButton();
            this.radButtonGetDBInfo = new Telerik.WinControls.UI.RadButton();
            this.radGridSheets = new Telerik.WinControls.UI.RadGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxInstance = new System.Windows.Forms.TextBox();
            this.textBoxMysqlServer = new System.Windows.Forms.TextBox();
            this.textBoxMysqlDatabase = new System.Windows.Forms.TextBox();
            this.textBoxMysqlUserid = new System.Windows.Forms.TextBox();
            this.textBoxMysqlPassword = new System.Windows.Forms.TextBox();
            this.textBoxClock = new System.Windows.Forms.TextBox();
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.numericUpDownDatafeedInterval = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxDBStatus = new System.Windows.Forms.PictureBox();
            this.imageListControls = new System.Windows.Forms.ImageList(this.components);
            this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
            this.timerDatafeed = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.bgWorkerDatafeed = new System.ComponentModel.BackgroundWorker();
            this.bgWorkerLoading = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDatafeedInterval)).BeginInit();
            this.SuspendLayout();
            //
            // menuStrip
            //
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileToolStripMenuItem, this.helpToolStripMenuItem });
            // Kept in the instance window, not merged into the main window's menu.
            this.menuStrip.AllowMerge = false;
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.DropDownItems.Add(this.exitToolStripMenuItem);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.readTodaysLogToolStripMenuItem, this.reportABugToolStripMenuItem, this.contactSelveTraToolStripMenuItem, this.aboutToolStripMenuItem });
            this.readTodaysLogToolStripMenuItem.Text = "Read Today's &Log";
            this.readTodaysLogToolStripMenuItem.Click += new System.EventHandler(this.readTodaysLogToolStripMenuItem_Click);
            this.reportABugToolStripMenuItem.Text = "Report a &Bug";
            this.reportABugToolStripMenuItem.Click += new System.EventHandler(this.reportABugToolStripMenuItem_Click);
            this.contactSelveTraToolStripMenuItem.Text = "&Contact Us";
            this.contactSelveTraToolStripMenuItem.Click += new System.EventHandler(this.contactSelveTraToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            //
            // imageListControls, imageListStatus
            //
            this.imageListControls.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListControls.Images.AddStrip(new System.Drawing.Bitmap(typeof(FormMain).Assembly.GetManifestResourceStream("controls.png")));
            this.imageListStatus.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListStatus.Images.AddStrip(new System.Drawing.Bitmap(typeof(FormMain).Assembly.GetManifestResourceStream("status.png")));
            //
            // radPageViewMain
            //
            this.radPageViewMain.Controls.Add(this.radPageRun);
            this.radPageViewMain.Controls.Add(this.radPageSetup);
            this.radPageViewMain.Controls.Add(this.radPageSheets);
            this.radPageViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPageRun.Text = "Run";
            this.radPageRun.Controls.Add(this.radGroupBox1);
            this.radPageRun.Controls.Add(this.groupBox1);
            this.radPageSetup.Text = "Setup";
            this.radPageSetup.Controls.Add(this.groupBox5);
            this.radPageSetup.Controls.Add(this.groupBox3);
            this.radPageSetup.Controls.Add(this.radGroupBox2);
            this.radPageSheets.Text = "Sheets";
            this.radPageSheets.Controls.Add(this.radGridSheets);
            //
            // radGroupBox1: the datafeed
            //
            this.radGroupBox1.Text = "Datafeed";
            this.radGroupBox1.Location = new System.Drawing.Point(8, 8);
            this.radGroupBox1.Size = new System.Drawing.Size(420, 100);
            this.radGroupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.radButtonPlayPause, this.radButtonReadNow, this.label15, this.textBoxClock, this.label16, this.numericUpDownDatafeedInterval });
            this.radButtonPlayPause.ImageList = this.imageListControls;
            this.radButtonPlayPause.ImageIndex = 0;
            this.radButtonPlayPause.Location = new System.Drawing.Point(12, 24);
            this.radButtonPlayPause.Size = new System.Drawing.Size(40, 60);
            this.toolTip.SetToolTip(this.radButtonPlayPause, "Play or pause the datafeed");
            this.radButtonPlayPause.Click += new System.EventHandler(this.radButtonPlayPause_Click);
            this.radButtonReadNow.Text = "Read Now";
            this.radButtonReadNow.Location = new System.Drawing.Point(60, 24);
            this.radButtonReadNow.Size = new System.Drawing.Size(90, 60);
            this.toolTip.SetToolTip(this.radButtonReadNow, "Read the sheets now");
            this.radButtonReadNow.Click += new System.EventHandler(this.buttonReadNow_Click);
            this.label15.Text = "Next read in";
            this.label15.Location = new System.Drawing.Point(165, 28);
            this.label15.AutoSize = true;
            this.textBoxClock.Location = new System.Drawing.Point(290, 25);
            this.textBoxClock.Size = new System.Drawing.Size(60, 20);
            this.textBoxClock.ReadOnly = true;
            this.label16.Text = "Interval (minutes)";
            this.label16.Location = new System.Drawing.Point(165, 62);
            this.label16.AutoSize = true;
            this.numericUpDownDatafeedInterval.Location = new System.Drawing.Point(290, 60);
            this.numericUpDownDatafeedInterval.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownDatafeedInterval.Minimum = 1;
            this.numericUpDownDatafeedInterval.Maximum = 1440;
            this.numericUpDownDatafeedInterval.Value = 15;
            this.numericUpDownDatafeedInterval.ValueChanged += new System.EventHandler(this.numericUpDownDatafeedInterval_ValueChanged);
            //
            // groupBox1: the status
            //
            this.groupBox1.Text = "Status";
            this.groupBox1.Location = new System.Drawing.Point(8, 114);
            this.groupBox1.Size = new System.Drawing.Size(420, 80);
            this.groupBox1.Controls.Add(this.textBoxStatus);
            this.textBoxStatus.Location = new System.Drawing.Point(12, 20);
            this.textBoxStatus.Size = new System.Drawing.Size(396, 50);
            this.textBoxStatus.Multiline = true;
            this.textBoxStatus.ReadOnly = true;
            //
            // groupBox5: the instance
            //
            this.groupBox5.Text = "Instance";
            this.groupBox5.Location = new System.Drawing.Point(8, 8);
            this.groupBox5.Size = new System.Drawing.Size(420, 50);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.textBoxInstance);
            this.label1.Text = "Name";
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.AutoSize = true;
            this.textBoxInstance.Location = new System.Drawing.Point(110, 19);
            this.textBoxInstance.Size = new System.Drawing.Size(298, 20);
            this.textBoxInstance.TextChanged += new System.EventHandler(this.textBoxInstance_TextChanged);
            //
            // groupBox3: the MySQL database
            //
            this.groupBox3.Text = "MySQL";
            this.groupBox3.Location = new System.Drawing.Point(8, 64);
            this.groupBox3.Size = new System.Drawing.Size(420, 150);
            this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.label4, this.textBoxMysqlServer, this.label8, this.textBoxMysqlDatabase, this.label6, this.textBoxMysqlUserid,
                this.label7, this.textBoxMysqlPassword, this.label10, this.pictureBoxDBStatus });
            this.label4.Text = "Server";
            this.label4.Location = new System.Drawing.Point(12, 22);
            this.label4.AutoSize = true;
            this.textBoxMysqlServer.Location = new System.Drawing.Point(110, 19);
            this.textBoxMysqlServer.Size = new System.Drawing.Size(298, 20);
            this.label8.Text = "Database";
            this.label8.Location = new System.Drawing.Point(12, 48);
            this.label8.AutoSize = true;
            this.textBoxMysqlDatabase.Location = new System.Drawing.Point(110, 45);
            this.textBoxMysqlDatabase.Size = new System.Drawing.Size(298, 20);
            this.label6.Text = "User ID";
            this.label6.Location = new System.Drawing.Point(12, 74);
            this.label6.AutoSize = true;
            this.textBoxMysqlUserid.Location = new System.Drawing.Point(110, 71);
            this.textBoxMysqlUserid.Size = new System.Drawing.Size(298, 20);
            this.label7.Text = "Password";
            this.label7.Location = new System.Drawing.Point(12, 100);
            this.label7.AutoSize = true;
            this.textBoxMysqlPassword.Location = new System.Drawing.Point(110, 97);
            this.textBoxMysqlPassword.Size = new System.Drawing.Size(298, 20);
            this.textBoxMysqlPassword.PasswordChar = '*';
            this.label10.Text = "Connection";
            this.label10.Location = new System.Drawing.Point(12, 124);
            this.label10.AutoSize = true;
            this.pictureBoxDBStatus.Location = new System.Drawing.Point(110, 122);
            this.pictureBoxDBStatus.Size = new System.Drawing.Size(16, 16);
            //
            // radGroupBox2: the database buttons
            //
            this.radGroupBox2.Text = "Database";
            this.radGroupBox2.Location = new System.Drawing.Point(8, 220);
            this.radGroupBox2.Size = new System.Drawing.Size(420, 60);
            this.radGroupBox2.Controls.Add(this.radButtonTestDBConnect);
            this.radGroupBox2.Controls.Add(this.radButtonGetDBInfo);
            this.radButtonTestDBConnect.Text = "Test DB Connect";
            this.radButtonTestDBConnect.Location = new System.Drawing.Point(12, 20);
            this.radButtonTestDBConnect.Size = new System.Drawing.Size(130, 30);
            this.radButtonTestDBConnect.Click += new System.EventHandler(this.buttonTestDBConnect_Click);
            this.radButtonGetDBInfo.Text = "Get DB Info";
            this.radButtonGetDBInfo.Location = new System.Drawing.Point(150, 20);
            this.radButtonGetDBInfo.Size = new System.Drawing.Size(130, 30);
            this.toolTip.SetToolTip(this.radButtonGetDBInfo, "Fill the server and database from a preferences URL");
            this.radButtonGetDBInfo.Click += new System.EventHandler(this.radButtonGetDBInfo_Click);
            //
            // radGridSheets: one spreadsheet ID a row
            //
            this.radGridSheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridSheets.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.radGridSheets.Columns.Add("sheetID", "Spreadsheet ID");
            //
            // timerDatafeed: clockSeconds counts seconds
            //
            this.timerDatafeed.Interval = 1000;
            this.timerDatafeed.Tick += new System.EventHandler(this.timerDatafeed_Tick);
            //
            // bgWorkerDatafeed, bgWorkerLoading
            //
            this.bgWorkerDatafeed.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDatafeed_DoWork);
            this.bgWorkerDatafeed.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDatafeed_RunWorkerCompleted);
            this.bgWorkerLoading.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorkerLoading_DoWork);
            this.bgWorkerLoading.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerLoading_RunWorkerCompleted);
            //
            // FormMain
            //
            this.ClientSize = new System.Drawing.Size(444, 340);
            this.Controls.Add(this.radPageViewMain);
            this.Controls.Add(this.menuStrip);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDatafeedInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
