namespace ctecka
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.menu = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeviceConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeviceReadPITs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeviceDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDeviceConnectionSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeviceSet = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDeviceRecordList = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPIT = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPITGet = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPITAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPITDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.dgvPITs = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbConnectDisconnect = new System.Windows.Forms.ToolStripButton();
            this.tsbRead = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbGetPIT = new System.Windows.Forms.ToolStripButton();
            this.tsbAddPIT = new System.Windows.Forms.ToolStripButton();
            this.tsbDeletePIT = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbSet = new System.Windows.Forms.ToolStripButton();
            this.tsbImport = new System.Windows.Forms.ToolStripButton();
            this.lbLOG = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.menuDEBUG = new System.Windows.Forms.ToolStripMenuItem();
            this.menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPITs)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.Location = new System.Drawing.Point(3, 126);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(634, 83);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            // 
            // menu
            // 
            this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuDevice,
            this.menuPIT,
            this.menuLanguage,
            this.menuHelp,
            this.menuDEBUG});
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(640, 24);
            this.menu.TabIndex = 2;
            this.menu.Text = "menuStrip1";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileOpen,
            this.menuFileSave,
            this.toolStripMenuItem1,
            this.menuFileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(37, 20);
            this.menuFile.Tag = "File";
            this.menuFile.Text = "File";
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.Name = "menuFileOpen";
            this.menuFileOpen.Size = new System.Drawing.Size(152, 22);
            this.menuFileOpen.Tag = "Open";
            this.menuFileOpen.Text = "Open";
            this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
            // 
            // menuFileSave
            // 
            this.menuFileSave.Name = "menuFileSave";
            this.menuFileSave.Size = new System.Drawing.Size(152, 22);
            this.menuFileSave.Tag = "Save";
            this.menuFileSave.Text = "Save";
            this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
            // 
            // menuFileExit
            // 
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Size = new System.Drawing.Size(152, 22);
            this.menuFileExit.Tag = "Exit";
            this.menuFileExit.Text = "Exit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // menuDevice
            // 
            this.menuDevice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDeviceConnect,
            this.menuDeviceReadPITs,
            this.menuDeviceDeleteAll,
            this.toolStripMenuItem2,
            this.menuDeviceConnectionSettings,
            this.menuDeviceSet,
            this.menuDeviceRecordList});
            this.menuDevice.Name = "menuDevice";
            this.menuDevice.Size = new System.Drawing.Size(54, 20);
            this.menuDevice.Tag = "Device";
            this.menuDevice.Text = "Device";
            // 
            // menuDeviceConnect
            // 
            this.menuDeviceConnect.Name = "menuDeviceConnect";
            this.menuDeviceConnect.Size = new System.Drawing.Size(189, 22);
            this.menuDeviceConnect.Tag = "Connect";
            this.menuDeviceConnect.Text = "Connect / Disconnect";
            this.menuDeviceConnect.Click += new System.EventHandler(this.menuDeviceConnect_Click);
            // 
            // menuDeviceReadPITs
            // 
            this.menuDeviceReadPITs.Name = "menuDeviceReadPITs";
            this.menuDeviceReadPITs.Size = new System.Drawing.Size(189, 22);
            this.menuDeviceReadPITs.Tag = "Read PITs";
            this.menuDeviceReadPITs.Text = "Read PITs";
            this.menuDeviceReadPITs.Click += new System.EventHandler(this.menuDeviceReadPITs_Click);
            // 
            // menuDeviceDeleteAll
            // 
            this.menuDeviceDeleteAll.Name = "menuDeviceDeleteAll";
            this.menuDeviceDeleteAll.Size = new System.Drawing.Size(189, 22);
            this.menuDeviceDeleteAll.Tag = "Delete all";
            this.menuDeviceDeleteAll.Text = "Delete all";
            this.menuDeviceDeleteAll.Click += new System.EventHandler(this.menuDeviceDeleteAll_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(186, 6);
            // 
            // menuDeviceConnectionSettings
            // 
            this.menuDeviceConnectionSettings.Name = "menuDeviceConnectionSettings";
            this.menuDeviceConnectionSettings.Size = new System.Drawing.Size(189, 22);
            this.menuDeviceConnectionSettings.Tag = "Connection settings";
            this.menuDeviceConnectionSettings.Text = "Connection settings";
            this.menuDeviceConnectionSettings.Click += new System.EventHandler(this.menuDeviceConnectionSettings_Click);
            // 
            // menuDeviceSet
            // 
            this.menuDeviceSet.Name = "menuDeviceSet";
            this.menuDeviceSet.Size = new System.Drawing.Size(189, 22);
            this.menuDeviceSet.Tag = "Set";
            this.menuDeviceSet.Text = "Set";
            this.menuDeviceSet.Click += new System.EventHandler(this.menuDeviceSet_Click);
            // 
            // menuDeviceRecordList
            // 
            this.menuDeviceRecordList.Name = "menuDeviceRecordList";
            this.menuDeviceRecordList.Size = new System.Drawing.Size(189, 22);
            this.menuDeviceRecordList.Tag = "Record list";
            this.menuDeviceRecordList.Text = "Record list";
            this.menuDeviceRecordList.Click += new System.EventHandler(this.menuDeviceRecordList_Click);
            // 
            // menuPIT
            // 
            this.menuPIT.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPITGet,
            this.menuPITAdd,
            this.menuPITDelete});
            this.menuPIT.Name = "menuPIT";
            this.menuPIT.Size = new System.Drawing.Size(36, 20);
            this.menuPIT.Tag = "PIT";
            this.menuPIT.Text = "PIT";
            // 
            // menuPITGet
            // 
            this.menuPITGet.Name = "menuPITGet";
            this.menuPITGet.Size = new System.Drawing.Size(152, 22);
            this.menuPITGet.Tag = "Get PIT";
            this.menuPITGet.Text = "Get PIT";
            this.menuPITGet.Click += new System.EventHandler(this.menuPITGet_Click);
            // 
            // menuPITAdd
            // 
            this.menuPITAdd.Name = "menuPITAdd";
            this.menuPITAdd.Size = new System.Drawing.Size(152, 22);
            this.menuPITAdd.Tag = "Add PIT";
            this.menuPITAdd.Text = "Add PIT";
            this.menuPITAdd.Click += new System.EventHandler(this.menuPITAdd_Click);
            // 
            // menuPITDelete
            // 
            this.menuPITDelete.Name = "menuPITDelete";
            this.menuPITDelete.Size = new System.Drawing.Size(152, 22);
            this.menuPITDelete.Tag = "Delete PIT";
            this.menuPITDelete.Text = "Delete PIT";
            this.menuPITDelete.Click += new System.EventHandler(this.menuPITDelete_Click);
            // 
            // menuLanguage
            // 
            this.menuLanguage.Name = "menuLanguage";
            this.menuLanguage.Size = new System.Drawing.Size(71, 20);
            this.menuLanguage.Tag = "Language";
            this.menuLanguage.Text = "Language";
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpAbout});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Size = new System.Drawing.Size(44, 20);
            this.menuHelp.Tag = "Help";
            this.menuHelp.Text = "Help";
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Name = "menuHelpAbout";
            this.menuHelpAbout.Size = new System.Drawing.Size(165, 22);
            this.menuHelpAbout.Tag = "About program";
            this.menuHelpAbout.Text = "About program...";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // 
            // dgvPITs
            // 
            this.dgvPITs.AllowUserToAddRows = false;
            this.dgvPITs.AllowUserToDeleteRows = false;
            this.dgvPITs.AllowUserToResizeRows = false;
            this.dgvPITs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPITs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvPITs.BackgroundColor = System.Drawing.Color.White;
            this.dgvPITs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPITs.EnableHeadersVisualStyles = false;
            this.dgvPITs.Location = new System.Drawing.Point(3, 3);
            this.dgvPITs.Name = "dgvPITs";
            this.dgvPITs.ReadOnly = true;
            this.dgvPITs.RowHeadersVisible = false;
            this.dgvPITs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPITs.Size = new System.Drawing.Size(634, 206);
            this.dgvPITs.TabIndex = 4;
            this.dgvPITs.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPITs_CellDoubleClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpen,
            this.tsbSave,
            this.toolStripSeparator2,
            this.tsbConnectDisconnect,
            this.tsbRead,
            this.tsbDeleteAll,
            this.toolStripSeparator1,
            this.tsbGetPIT,
            this.tsbAddPIT,
            this.tsbDeletePIT,
            this.toolStripSeparator3,
            this.tsbSet,
            this.tsbImport});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(640, 38);
            this.toolStrip1.TabIndex = 5;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbOpen
            // 
            this.tsbOpen.Image = global::ctecka.Properties.Resources.Open;
            this.tsbOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbOpen.Name = "tsbOpen";
            this.tsbOpen.Size = new System.Drawing.Size(40, 35);
            this.tsbOpen.Tag = "tOpen";
            this.tsbOpen.Text = "Open";
            this.tsbOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbOpen.Click += new System.EventHandler(this.tsbOpen_Click);
            // 
            // tsbSave
            // 
            this.tsbSave.Image = global::ctecka.Properties.Resources.Save;
            this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSave.Name = "tsbSave";
            this.tsbSave.Size = new System.Drawing.Size(35, 35);
            this.tsbSave.Tag = "tSave";
            this.tsbSave.Text = "Save";
            this.tsbSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSave.Click += new System.EventHandler(this.tsbSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbConnectDisconnect
            // 
            this.tsbConnectDisconnect.Image = global::ctecka.Properties.Resources.Connect;
            this.tsbConnectDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbConnectDisconnect.Name = "tsbConnectDisconnect";
            this.tsbConnectDisconnect.Size = new System.Drawing.Size(56, 35);
            this.tsbConnectDisconnect.Tag = "";
            this.tsbConnectDisconnect.Text = "Connect";
            this.tsbConnectDisconnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbConnectDisconnect.Click += new System.EventHandler(this.tsbConnectDisconnect_Click);
            // 
            // tsbRead
            // 
            this.tsbRead.Image = global::ctecka.Properties.Resources.Read;
            this.tsbRead.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRead.Name = "tsbRead";
            this.tsbRead.Size = new System.Drawing.Size(37, 35);
            this.tsbRead.Tag = "tRead";
            this.tsbRead.Text = "Read";
            this.tsbRead.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbRead.Click += new System.EventHandler(this.tsbRead_Click);
            // 
            // tsbDeleteAll
            // 
            this.tsbDeleteAll.Image = global::ctecka.Properties.Resources.Del;
            this.tsbDeleteAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteAll.Name = "tsbDeleteAll";
            this.tsbDeleteAll.Size = new System.Drawing.Size(59, 35);
            this.tsbDeleteAll.Tag = "tDelete all";
            this.tsbDeleteAll.Text = "Delete all";
            this.tsbDeleteAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDeleteAll.Click += new System.EventHandler(this.tsbDeleteAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbGetPIT
            // 
            this.tsbGetPIT.Image = global::ctecka.Properties.Resources.Get;
            this.tsbGetPIT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbGetPIT.Name = "tsbGetPIT";
            this.tsbGetPIT.Size = new System.Drawing.Size(49, 35);
            this.tsbGetPIT.Tag = "tGet PIT";
            this.tsbGetPIT.Text = "Get PIT";
            this.tsbGetPIT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbGetPIT.Click += new System.EventHandler(this.tsbGetPIT_Click);
            // 
            // tsbAddPIT
            // 
            this.tsbAddPIT.Image = global::ctecka.Properties.Resources.Add;
            this.tsbAddPIT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddPIT.Name = "tsbAddPIT";
            this.tsbAddPIT.Size = new System.Drawing.Size(53, 35);
            this.tsbAddPIT.Tag = "tAdd PIT";
            this.tsbAddPIT.Text = "Add PIT";
            this.tsbAddPIT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAddPIT.Click += new System.EventHandler(this.tsbAddPIT_Click);
            // 
            // tsbDeletePIT
            // 
            this.tsbDeletePIT.Image = global::ctecka.Properties.Resources.Del;
            this.tsbDeletePIT.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeletePIT.Name = "tsbDeletePIT";
            this.tsbDeletePIT.Size = new System.Drawing.Size(64, 35);
            this.tsbDeletePIT.Tag = "tDelete PIT";
            this.tsbDeletePIT.Text = "Delete PIT";
            this.tsbDeletePIT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDeletePIT.Click += new System.EventHandler(this.tsbDeletePIT_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 38);
            // 
            // tsbSet
            // 
            this.tsbSet.Image = global::ctecka.Properties.Resources.Set;
            this.tsbSet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSet.Name = "tsbSet";
            this.tsbSet.Size = new System.Drawing.Size(27, 35);
            this.tsbSet.Tag = "tSet";
            this.tsbSet.Text = "Set";
            this.tsbSet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSet.Click += new System.EventHandler(this.tsbSet_Click);
            // 
            // tsbImport
            // 
            this.tsbImport.Image = global::ctecka.Properties.Resources.History;
            this.tsbImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbImport.Name = "tsbImport";
            this.tsbImport.Size = new System.Drawing.Size(47, 35);
            this.tsbImport.Tag = "tImport";
            this.tsbImport.Text = "Import";
            this.tsbImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbImport.Click += new System.EventHandler(this.tsbImport_Click);
            // 
            // lbLOG
            // 
            this.lbLOG.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbLOG.FormattingEnabled = true;
            this.lbLOG.Location = new System.Drawing.Point(3, 3);
            this.lbLOG.Name = "lbLOG";
            this.lbLOG.Size = new System.Drawing.Size(634, 95);
            this.lbLOG.TabIndex = 6;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 62);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgvPITs);
            this.splitContainer1.Panel1.Controls.Add(this.richTextBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lbLOG);
            this.splitContainer1.Size = new System.Drawing.Size(640, 315);
            this.splitContainer1.SplitterDistance = 212;
            this.splitContainer1.TabIndex = 7;
            // 
            // menuDEBUG
            // 
            this.menuDEBUG.Name = "menuDEBUG";
            this.menuDEBUG.Size = new System.Drawing.Size(56, 20);
            this.menuDEBUG.Text = "DEBUG";
            this.menuDEBUG.Click += new System.EventHandler(this.menuDEBUG_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 377);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menu;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RP-02";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPITs)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.MenuStrip menu;
        private System.Windows.Forms.DataGridView dgvPITs;
        private System.Windows.Forms.ToolStripMenuItem menuDevice;
        private System.Windows.Forms.ToolStripMenuItem menuDeviceReadPITs;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbConnectDisconnect;
        private System.Windows.Forms.ToolStripButton tsbRead;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbDeletePIT;
        private System.Windows.Forms.ToolStripMenuItem menuPIT;
        private System.Windows.Forms.ToolStripMenuItem menuPITGet;
        private System.Windows.Forms.ToolStripMenuItem menuPITAdd;
        private System.Windows.Forms.ToolStripMenuItem menuPITDelete;
        private System.Windows.Forms.ToolStripButton tsbGetPIT;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem menuFileSave;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuFileExit;
        private System.Windows.Forms.ToolStripButton tsbOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbSave;
        private System.Windows.Forms.ToolStripButton tsbAddPIT;
        private System.Windows.Forms.ToolStripMenuItem menuDeviceDeleteAll;
        private System.Windows.Forms.ToolStripButton tsbDeleteAll;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem menuDeviceRecordList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbImport;
        private System.Windows.Forms.ToolStripMenuItem menuDeviceSet;
        private System.Windows.Forms.ToolStripButton tsbSet;
        private System.Windows.Forms.ListBox lbLOG;
        private System.Windows.Forms.ToolStripMenuItem menuLanguage;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem menuDeviceConnect;
        private System.Windows.Forms.ToolStripMenuItem menuDeviceConnectionSettings;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripMenuItem menuDEBUG;

    }
}
