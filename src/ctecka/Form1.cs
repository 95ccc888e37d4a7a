/*
 * Main window that drives a device object (MyRP02) over a serial port and shows either its PIT
 * list or its history in one grid. Menu and toolbar clicks send requests through RP02, and each
 * toolbar handler simply forwards to the matching menu handler. The device reports progress by
 * calling State_RP02_Changed with a MyStateRP02Change value. That call is moved onto the UI
 * thread, updates the buttons through SetButtonsEnabled and may start the next request. Multi-step
 * operations pass data between callbacks through form fields: _PITsToWrite carries a list from
 * file open through delete-all to write, and _passwordToWriteAfterSaveSettings carries a new
 * password from the setup dialog until the setup has been written. While a modal dialog is open,
 * MyGLOBAL.IgnoreWatchDog is set, and RP02._TimeLastPacketRecieved is refreshed once the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace ctecka
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Stays null until the first connect click creates it with State_RP02_Changed as its
        /// callback, and is set back to null when the form closes. Most handlers return early while
        /// it is null.
        /// </summary>
        private MyRP02 RP02;
        /// <summary>
        /// True while the grid holds history rows. It decides which column layout DisplayPITs and
        /// DisplayHistory rebuild, which CSV save runs and which save question is asked.
        /// </summary>
        private bool DisplayedHistory;
        /// <summary>
        /// Set when the setup dialog returns a password change. On Setup_writed it is sent to the
        /// device and then cleared. While it is non-null, Password_accepted does not restore the
        /// buttons.
        /// </summary>
        private string _passwordToWriteAfterSaveSettings;
        /// <summary>
        /// List waiting to be written once a delete-all completes. When it is non-null and not
        /// empty, RP02_deleted writes it instead of just refreshing the grid. PIT_writed clears it.
        /// </summary>
        private List<MyPIT_info> _PITsToWrite;
        /// <summary>
        /// Counts automatic resends of the remembered password on Password_needed. After 20 resends
        /// it is reset and the user is asked for the password instead.
        /// </summary>
        private int _passTryCount;

        /// <summary>
        /// Holds the last state passed to SetButtonsEnabled, so that a language change can apply
        /// the same button layout again.
        /// </summary>
        private MyStateRP02Change _lastButtonState = MyStateRP02Change.RP02_not_found;

        /// <summary>
        /// Constructor
        /// </summary>
        public Form1()
        {
            // Any exception during construction is swallowed. It is reported only if DEBUG is
            // already true when it happens.
            try
            {
                InitializeComponent();
                // Debug visibility is set here and again after setup.ini is read, because that
                // file can switch DEBUG on.
                richTextBox1.Visible = MyGLOBAL.DEBUG;
                menuDEBUG.Visible = MyGLOBAL.DEBUG;
                // In debug mode the grid is shortened so that it ends 5 pixels above the debug
                // text box.
                if (MyGLOBAL.DEBUG) { dgvPITs.Height = richTextBox1.Top - dgvPITs.Top - 5; }
                RP02 = null;

                // Gives MyGLOBAL the log controls and the timer, so that logging from other code
                // can write into this form.
                MyGLOBAL.LOG_rtb = richTextBox1;
                MyGLOBAL.LOG_lb = lbLOG;
                MyGLOBAL.LOG_timer = timer1;
                // Starts in the not-found layout: file work is allowed and device actions are
                // disabled.
                SetButtonsEnabled(MyStateRP02Change.RP02_not_found);

                var startupPath = new FileInfo(Application.ExecutablePath);
                // language.ini is read from the folder that holds the executable.
                MyLOCALIZATION.Load(startupPath.DirectoryName + "\\" + "language.ini");
                List<string> languages = MyLOCALIZATION.ValuesFromKey("Languages");
                // The language menu is shown only when the file lists at least one language.
                menuLanguage.Visible = languages != null && languages.Count > 0;
                
                if (languages != null)
                {
                    for (int i = 0; i < languages.Count; i++)
                    {
                        // Each item's Tag is its index. menuLanguage_Click only acts on items
                        // whose Tag is an int, and it uses that value as MyGLOBAL.LanguageIndex.
                        menuLanguage.DropDownItems.Add(languages[i], null, this.menuLanguage_Click);
                        menuLanguage.DropDownItems[i].Tag = i;
                    }
                    // Starts at index 0. A Czech parent culture switches it to 1, and a language
                    // entry in setup.ini overrides both.
                    int language = 0;
                    StreamReader sr = null;
                    try
                    {
                        if (System.Globalization.CultureInfo.CurrentCulture.Parent.Name.ToUpper() == "CS") language = 1; // default cestina
                        // setup.ini is optional. When it is missing, the culture-based language
                        // and the existing globals are kept.
                        var file = new FileInfo(startupPath.DirectoryName + "\\" + "setup.ini");
                        if (file.Exists)
                        {
                            sr = new StreamReader(file.FullName);
                            string s = sr.ReadToEnd();
                            // Splits on '\n' only. With CRLF endings the trailing '\r' stays in
                            // the value and is removed by Trim. For example, "com=3\r" gives the
                            // pair "com" and "3\r", so COM_port_number becomes 3.
                            string[] stream = s.Split('\n');

                            for (int line = 0; line < stream.Length; line++)
                            {
                                try
                                {
                                    // Only lines with exactly one '=' are used. The key is
                                    // lowercased but not trimmed. A value that fails int.Parse
                                    // skips just that line through the inner catch.
                                    string[] pair = stream[line].Split('=');
                                    if (pair != null && pair.Length == 2)
                                    {
                                        // For timelog and debug, only the value 1 means true; any
                                        // other integer sets the flag to false.
                                        if (pair[0].ToLower() == "language") language = int.Parse(pair[1].Trim());
                                        else if (pair[0].ToLower() == "com") MyGLOBAL.COM_port_number = int.Parse(pair[1].Trim());
                                        else if (pair[0].ToLower() == "timelog") MyGLOBAL.LOG_TIME = (int.Parse(pair[1].Trim()) == 1);
                                        else if (pair[0].ToLower() == "debug") MyGLOBAL.DEBUG = (int.Parse(pair[1].Trim()) == 1);
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        // The reader is closed in finally, so it is released even when reading the
                        // file throws.
                        if (sr != null) sr.Close();
                    }
                    // Applies the chosen language by calling the click handler directly. An index
                    // outside the menu items throws into the outer catch, and the visibility lines
                    // below are then skipped.
                    menuLanguage_Click(menuLanguage.DropDownItems[language], new EventArgs());
                }
                // Applied again because setup.ini may have changed DEBUG.
                richTextBox1.Visible = MyGLOBAL.DEBUG;
                menuDEBUG.Visible = MyGLOBAL.DEBUG;
                if (MyGLOBAL.DEBUG) { dgvPITs.Height = richTextBox1.Top - dgvPITs.Top - 5; }
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG) MessageBox.Show("Form error:\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Change language
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuLanguage_Click(object sender, EventArgs e)
        {
            try
            {
                // If the sender is not a ToolStripMenuItem, the cast gives null, the Tag access
                // throws and the catch ignores the click.
                if (sender != null && (sender as ToolStripMenuItem).Tag.GetType() == typeof(int))
                {
                    ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                    // Radio-style menu: all items are unchecked before the clicked one is checked.
                    for (int i = 0; i < menuLanguage.DropDownItems.Count; i++)
                    {
                        (menuLanguage.DropDownItems[i] as ToolStripMenuItem).Checked = false;
                    }
                    menuItem.Checked = true;
                    MyGLOBAL.LanguageIndex = (int)menuItem.Tag;

                    // Relabels the form's controls in the new language.
                    MyLOCALIZATION.SetLanguage(this.Controls);

                    // The state is saved first because SetButtonsEnabled overwrites
                    // _lastButtonState.
                    MyStateRP02Change lastButtonState = _lastButtonState;
                    // Only the connected and disconnected branches set the localized window title
                    // and connect-button text, so one of them runs to refresh that text.
                    if (RP02 != null && RP02.IsConnected) SetButtonsEnabled(MyStateRP02Change.RP02_connected);
                    else SetButtonsEnabled(MyStateRP02Change.RP02_disconnected);
                    // Then the saved state is applied again, so the enabled flags match what was
                    // current before the switch.
                    SetButtonsEnabled(lastButtonState);
                    // Clearing the columns makes ColumnCount differ from 4, which forces the
                    // display methods to rebuild the headers in the new language.
                    dgvPITs.Columns.Clear();
                    if (DisplayedHistory) DisplayHistory();
                    else DisplayPITs(-1);
                    // Stores the chosen language.
                    MyGLOBAL.WriteSettings();
                }
            }
            catch { }
        }

        /// <summary>
        /// Connect to device when the form is shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // Connects automatically when the window first appears, except in debug mode.
            if (!MyGLOBAL.DEBUG) this.menuDeviceConnect_Click(null, new EventArgs());
        }

        /// <summary>
        /// Check if save data before closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // CheckSaveQuestion returns 1 on cancel or a failed save and -1 on an exception. Any
            // non-zero result keeps the form open.
            e.Cancel = (CheckSaveQuestion() != 0);
        }

        /// <summary>
        /// Change of RP02 state
        /// </summary>
        /// <param name="aState"></param>
        private void State_RP02_Changed(MyStateRP02Change aState)
        {
            try
            {
                // The device callback can arrive on another thread. Invoke runs this method again
                // on the UI thread and waits for it to finish.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MyDelegateStateRP02Changed(State_RP02_Changed), new object[] { aState });
                    return;
                }
                // A password request returns before SetButtonsEnabled, so the button layout stays
                // as it was.
                if (aState == MyStateRP02Change.Password_needed)
                {
                    MyGLOBAL.DisplayData(MessageType.Warning, "Pass needed", true);
                    if (RP02 != null && RP02.IsConnected)
                    {
                        // When the device object already holds a password, MyGLOBAL.Password_last
                        // is resent silently, at most 20 times in a row.
                        if (RP02._Password != null && RP02._Password != "" && _passTryCount < 20)
                        {
                            RP02.Send_W_password(MyGLOBAL.Password_last, false);
                            _passTryCount++;
                        }
                        else
                        {
                            _passTryCount = 0;
                            // Display window to input password
                            MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG9", "Password verification"), false, false, true);
                            // The watchdog is suppressed while the modal dialog is open. The
                            // packet timestamp is refreshed afterwards, so time spent typing is
                            // not counted as device silence.
                            WinPassword winPassword = new WinPassword();
                            MyGLOBAL.IgnoreWatchDog = true;
                            DialogResult dialogResult = winPassword.ShowDialog();
                            if (RP02 != null) RP02._TimeLastPacketRecieved = DateTime.Now;
                            MyGLOBAL.IgnoreWatchDog = false;
                            if (dialogResult == DialogResult.OK)
                            {
                                // Remembered so that Password_accepted can copy it into
                                // RP02._Password for later automatic resends.
                                MyGLOBAL.Password_last = winPassword.tbPassword.Text;
                                RP02.Send_W_password(winPassword.tbPassword.Text, false);
                            }
                            else
                            {
                                // On cancel the remembered password is dropped, the failure is
                                // logged and communication is closed.
                                MyGLOBAL.Password_last = null;
                                MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
                                MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG15", "Password isn't specified!"), false, true, false);
                                RP02.CloseCommunication();
                            }
                        }
                    }
                    return;
                }
                // For every other state the buttons are updated first. Some branches below then
                // override them, for example RP02_deleted switches back to the connected layout.
                SetButtonsEnabled(aState);
                // Communication error - no response from device
                if (aState == MyStateRP02Change.RP02_no_response)
                {
                    MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG12", "Device isn't responding!"), false);
                    MyLOCALIZATION.ShowMessage("Message9", "Device isn't responding!|Info", this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // RP02 isn't found
                if (aState == MyStateRP02Change.RP02_not_found)
                {
                    MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
                    MyLOCALIZATION.ShowMessage("Message1", "Device isn't found!|Info", this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // Connect RP02
                if (aState == MyStateRP02Change.RP02_connected)
                {
                    MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
                    // Clears any rows left from file mode. The grid is then coloured light blue to
                    // mark device mode, and a full PIT read starts automatically.
                    dgvPITs.Rows.Clear();
                    string s = MyLOCALIZATION.ValueFromKeyAndIndex("LOG5", "Found RP-02 '{0}' on port {1}");
                    // The placeholders are filled by plain Replace calls, so a translated string
                    // may omit or reorder {0} and {1}.
                    s = s.Replace("{0}", RP02.Device_AdressHEX);
                    s = s.Replace("{1}", RP02.Device_COM_name);
                    MyGLOBAL.DisplayData(MessageType.Normal, s, false);
                    this.dgvPITs.BackgroundColor = System.Drawing.Color.LightBlue;
                    this.dgvPITs.DefaultCellStyle.BackColor = this.dgvPITs.BackgroundColor;
                    this.dgvPITs.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 153, 180, 255);
                    this.menuDeviceReadPITs_Click(null, new EventArgs());
                }

                // Disconnect RP02
                if (aState == MyStateRP02Change.RP02_disconnected)
                {
                    MyGLOBAL.DisplayData(MessageType.Normal, @"RP02 disconnected...", true);
                    MyGLOBAL.DisplayData(MessageType.Normal, MyLOCALIZATION.ValueFromKeyAndIndex("LOG16", "Device is disconnected!"), false);
                    // A white grid marks file mode again.
                    this.dgvPITs.BackgroundColor = System.Drawing.Color.White;
                    this.dgvPITs.DefaultCellStyle.BackColor = this.dgvPITs.BackgroundColor;
                    this.dgvPITs.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 240, 240, 240);
                }

                // RP02 - all PITs deleted
                if (aState == MyStateRP02Change.RP02_deleted)
                {
                    MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
                    // With nothing queued, the grid is just refreshed. Otherwise the whole queued
                    // list goes out in one write request, and its completion arrives as
                    // PIT_writed.
                    if (_PITsToWrite == null || _PITsToWrite.Count == 0)
                    {
                        SetButtonsEnabled(MyStateRP02Change.RP02_connected);
                        DisplayPITs(-1);
                    }
                    else
                    {
                        string s = MyLOCALIZATION.ValueFromKeyAndIndex("LOG11", "Writing data");
                        MyGLOBAL.DisplayData(MessageType.Normal, s, false, true, true);
                        RP02.Send_W_PIT_write(_PITsToWrite, false);
                    }
                }

                // RP02 - PITs readed
                if (aState == MyStateRP02Change.PITs_readed)
                {
                    // Redraws the list read from the device with no row selected.
                    DisplayPITs(-1);

                }

                // RP02 - PIT from reader
                if (aState == MyStateRP02Change.PIT_from_reader)
                {
                    // A PIT presented to the reader is offered through the same add dialog as a
                    // manual add.
                    AddPIT(RP02.PIT_from_reader);
                }

                // RP02 - PIT registered
                if (aState == MyStateRP02Change.PIT_writed)
                {
                    // Redraws the list and selects the written position. A single write logs that
                    // position, while the end of a queued write from file open clears the queue
                    // instead.
                    this.DisplayPITs(RP02.PIT_last_writed_position);
                    if (_PITsToWrite == null)
                    {
                        string msg = MyLOCALIZATION.ValueFromKeyAndIndex("LOG6", "Registered at position");
                        MyGLOBAL.DisplayData(MessageType.Normal, msg + " " + RP02.PIT_last_writed_position.ToString(), false);
                    }
                    else
                    {
                        _PITsToWrite = null;
                        MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
                    }
                }

                // RP02 - PIT deleted
                if (aState == MyStateRP02Change.PIT_deleted)
                {
                    DisplayPITs(-1);
                    // The OK status is logged only when the device object is not offline.
                    if (!RP02.OFFLINE) MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
                }

                // RP02 - waiting for PIT
                if (aState == MyStateRP02Change.PIT_from_reader_waiting)
                {
                    string msg = MyLOCALIZATION.ValueFromKeyAndIndex("LOG7", "Waiting to attach the PIT");
                    MyGLOBAL.DisplayData(MessageType.Normal, msg, false, true, true);
                }

                // RP02 - display history
                if (aState == MyStateRP02Change.Histroy_readed)
                {
                    // Switches the grid to the history layout and fills it.
                    DisplayHistory();
                }

                // RP02 - setup
                if (aState == MyStateRP02Change.Setup_readed)
                {
                    string msg = MyLOCALIZATION.ValueFromKeyAndIndex("LOG8", "Read and save settings");
                    MyGLOBAL.DisplayData(MessageType.Normal, msg, false, true, true);
                    // The dialog is built from the raw setup packet data. On OK its _DataSetup is
                    // written, and any password change is kept for after that write.
                    WinSetup winSetup = new WinSetup(RP02.SetupPacket.Data);
                    MyGLOBAL.IgnoreWatchDog = true;
                    winSetup.ShowDialog(this);
                    if (RP02 != null) RP02._TimeLastPacketRecieved = DateTime.Now;
                    MyGLOBAL.IgnoreWatchDog = false;
                    if (winSetup.DialogResult == DialogResult.OK)
                    {
                        _passwordToWriteAfterSaveSettings = winSetup._PasswordChange;
                        RP02.Send_W_setup(winSetup._DataSetup);
                    }
                    else MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
                }

                // RP02 - setup writed
                if (aState == MyStateRP02Change.Setup_writed)
                {
                    MyGLOBAL.DisplayData(MessageType.Normal, @"Setup writed", true);
                    // Writing is done in two steps: setup first, then the password with its second
                    // argument set to true. The field is cleared right after sending, so the
                    // following Password_accepted takes the branch that copies Password_last.
                    if (_passwordToWriteAfterSaveSettings != null)
                    {
                        RP02.Send_W_password(_passwordToWriteAfterSaveSettings, true);
                        _passwordToWriteAfterSaveSettings = null;
                    }
                    else
                    {
                        MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
                        // Without a password change, the write is finished here and the device
                        // buttons return.
                        SetButtonsEnabled(MyStateRP02Change.RP02_connected);
                    }
                }

                // RP02 - Password accepted
                if (aState == MyStateRP02Change.Password_accepted)
                {
                    // Copies the accepted password into RP02._Password, which lets the next
                    // Password_needed resend it without asking.
                    if (_passwordToWriteAfterSaveSettings == null)
                    {
                        RP02._Password = MyGLOBAL.Password_last;
                        MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
                        SetButtonsEnabled(MyStateRP02Change.RP02_connected);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Display, add and write new PIT
        /// </summary>
        /// <param name="aPIT">PIT</param>
        private void AddPIT(MyPIT_info aPIT)
        {
            try
            {
                // Needs the device's PIT list to find a free slot.
                if (RP02 == null || RP02.PITs == null) return;
                // Reuses the first deleted slot in RP02.PITs, or else takes the grid row count.
                // For example, with positions 0, 1 and 2 where 1 is deleted, it picks 1; with 3
                // rows shown and nothing deleted, it picks 3.
                int newPosition = dgvPITs.RowCount;
                for (int i = 0; i < RP02.PITs.Count; i++)
                {
                    if (RP02.PITs[i] != null && RP02.PITs[i].IsDeleted)
                    {
                        newPosition = i;
                        break;
                    }
                }
                // Copies the serial number, mask and description of the given PIT to the chosen
                // position. The dialog edits this copy.
                MyPIT_info newPIT = new MyPIT_info(newPosition, aPIT.SerialNumber, aPIT.Mask, aPIT.Description);
                WinPIT winPIT = new WinPIT(newPIT);

                MyGLOBAL.IgnoreWatchDog = true;
                DialogResult dialogResult = winPIT.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    if (RP02 != null) RP02._TimeLastPacketRecieved = DateTime.Now;
                    MyGLOBAL.IgnoreWatchDog = false;

                    // Sends the edited PIT as a one-item list. Completion comes back as
                    // PIT_writed.
                    List<MyPIT_info> writeList = new List<MyPIT_info>(new MyPIT_info[] { winPIT._PIT });
                    RP02.Send_W_PIT_write(writeList, false);
                }
                else 
                {
                    if (RP02 != null) RP02._TimeLastPacketRecieved = DateTime.Now;
                    MyGLOBAL.IgnoreWatchDog = false;

                    // On cancel the buttons are restored only when connected. Offline, the current
                    // layout stays.
                    if (RP02.IsConnected) SetButtonsEnabled(MyStateRP02Change.RP02_connected); 
                }
            }
            catch { }
        }

        /// <summary>
        /// Set state of buttons
        /// </summary>
        /// <param name="aStateRP02">RP02 state</param>
        private void SetButtonsEnabled(MyStateRP02Change aStateRP02)
        {
            // Recorded before the branches run, even for states that leave the buttons unchanged.
            _lastButtonState = aStateRP02;

            // Reading in-progress
            if (aStateRP02 == MyStateRP02Change.PITs_reading)
            {
                // Buttons are disabled only while MyGLOBAL.Reading_in_progress is set. The read
                // buttons are not touched here; clicking them while Comm_state is Q_PIT_return
                // stops the read.
                if (MyGLOBAL.Reading_in_progress)
                {
                    // File
                    this.tsbOpen.Enabled = false;
                    this.menuFileOpen.Enabled = false;
                    this.tsbSave.Enabled = false;
                    this.menuFileSave.Enabled = false;

                    // Device
                    this.tsbConnectDisconnect.Enabled = false;
                    this.menuDeviceConnect.Enabled = false;
                    this.tsbDeleteAll.Enabled = false;
                    this.menuDeviceDeleteAll.Enabled = false;

                    // PITs
                    this.tsbGetPIT.Enabled = false;
                    this.menuPITGet.Enabled = false;
                    this.tsbAddPIT.Enabled = false;
                    this.menuPITAdd.Enabled = false;
                    this.tsbDeletePIT.Enabled = false;
                    this.menuPITDelete.Enabled = false;

                    // Setup
                    this.tsbSet.Enabled = false;
                    this.menuDeviceSet.Enabled = false;
                    this.tsbImport.Enabled = false;
                    this.menuDeviceRecordList.Enabled = false;
                }
            }

            // Reading history in-progress
            else if (aStateRP02 == MyStateRP02Change.History_reading)
            {
                // File
                this.tsbOpen.Enabled = false;
                this.menuFileOpen.Enabled = false;
                this.tsbSave.Enabled = false;
                this.menuFileSave.Enabled = false;

                // Device
                this.tsbConnectDisconnect.Enabled = false;
                this.menuDeviceConnect.Enabled = false;
                this.tsbRead.Enabled = false;
                this.menuDeviceReadPITs.Enabled = false;
                this.tsbDeleteAll.Enabled = false;
                this.menuDeviceDeleteAll.Enabled = false;

                // PITs
                this.tsbGetPIT.Enabled = false;
                this.menuPITGet.Enabled = false;
                this.tsbAddPIT.Enabled = false;
                this.menuPITAdd.Enabled = false;
                this.tsbDeletePIT.Enabled = false;
                this.menuPITDelete.Enabled = false;

                // Setup
                this.tsbSet.Enabled = false;
                this.menuDeviceSet.Enabled = false;
                this.tsbImport.Enabled = true;
                this.menuDeviceRecordList.Enabled = true;
            }

            // History readed
            else if (aStateRP02 == MyStateRP02Change.Histroy_readed)
            {
                // File
                this.tsbOpen.Enabled = true;
                this.menuFileOpen.Enabled = true;
                this.tsbSave.Enabled = true;
                this.menuFileSave.Enabled = true;

                // Device
                this.tsbConnectDisconnect.Enabled = true;
                this.menuDeviceConnect.Enabled = true;
                this.tsbRead.Enabled = true;
                this.menuDeviceReadPITs.Enabled = true;
                this.tsbDeleteAll.Enabled = true;
                this.menuDeviceDeleteAll.Enabled = true;

                // PITs
                this.tsbGetPIT.Enabled = false;
                this.menuPITGet.Enabled = false;
                this.tsbAddPIT.Enabled = false;
                this.menuPITAdd.Enabled = false;
                this.tsbDeletePIT.Enabled = false;
                this.menuPITDelete.Enabled = false;

                // Setup
                this.tsbSet.Enabled = true;
                this.menuDeviceSet.Enabled = true;
                this.tsbImport.Enabled = true;
                this.menuDeviceRecordList.Enabled = true;
            }

            // "PITs readed" or "PIT registered" or "PIT deleted"
            else if (aStateRP02 == MyStateRP02Change.PITs_readed ||
                     aStateRP02 == MyStateRP02Change.PIT_writed ||
                     aStateRP02 == MyStateRP02Change.PIT_deleted)
            {
                // Applies only while connected; otherwise the current layout is kept.
                if (RP02.IsConnected)
                {
                    // File
                    this.tsbOpen.Enabled = true;
                    this.menuFileOpen.Enabled = true;
                    this.tsbSave.Enabled = true;
                    this.menuFileSave.Enabled = true;

                    // Device
                    this.tsbConnectDisconnect.Enabled = true;
                    this.menuDeviceConnect.Enabled = true;
                    this.tsbRead.Enabled = true;
                    this.menuDeviceReadPITs.Enabled = true;
                    this.tsbDeleteAll.Enabled = true;
                    this.menuDeviceDeleteAll.Enabled = true;

                    // PITs
                    this.tsbGetPIT.Enabled = true;
                    this.menuPITGet.Enabled = true;
                    this.tsbAddPIT.Enabled = true;
                    this.menuPITAdd.Enabled = true;
                    this.tsbDeletePIT.Enabled = true;
                    this.menuPITDelete.Enabled = true;

                    // Setup
                    this.tsbSet.Enabled = true;
                    this.menuDeviceSet.Enabled = true;
                    this.tsbImport.Enabled = true;
                    this.menuDeviceRecordList.Enabled = true;
                }
            }

            // Device: not found, disconnected, no-response
            else if (aStateRP02 == MyStateRP02Change.RP02_not_found ||
                     aStateRP02 == MyStateRP02Change.RP02_disconnected ||
                     aStateRP02 == MyStateRP02Change.RP02_no_response)
            {
                // Fixed English text is set first and then replaced through MyLOCALIZATION for the
                // current language.
                this.Text = "RP02Prog (Work with file)";
                this.tsbConnectDisconnect.Text = @"Connect";
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, "Work file", MyGLOBAL.LanguageIndex);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this.tsbConnectDisconnect, "tConnect", MyGLOBAL.LanguageIndex);

                // File
                this.tsbOpen.Enabled = true;
                this.menuFileOpen.Enabled = true;
                this.tsbSave.Enabled = true;
                this.menuFileSave.Enabled = true;

                // Device
                this.tsbConnectDisconnect.Enabled = true;
                this.menuDeviceConnect.Enabled = true;
                this.tsbRead.Enabled = false;
                this.menuDeviceReadPITs.Enabled = false;
                this.tsbDeleteAll.Enabled = false;
                this.menuDeviceDeleteAll.Enabled = false;

                // PITs
                this.tsbGetPIT.Enabled = false;
                this.menuPITGet.Enabled = false;
                this.tsbAddPIT.Enabled = true;
                this.menuPITAdd.Enabled = true;
                this.tsbDeletePIT.Enabled = true;
                this.menuPITDelete.Enabled = true;

                // Setup
                this.tsbSet.Enabled = false;
                this.menuDeviceSet.Enabled = false;
                this.tsbImport.Enabled = false;
                this.menuDeviceRecordList.Enabled = false;
            }

            // Device: connected
            else if (aStateRP02 == MyStateRP02Change.RP02_connected)
            {
                // Device mode: every action is enabled.
                this.Text = "RP02Prog (Work with device)";
                this.tsbConnectDisconnect.Text = @"Disconnect";
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, "Work device", MyGLOBAL.LanguageIndex);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this.tsbConnectDisconnect, "tDisconnect", MyGLOBAL.LanguageIndex);

                // File
                this.tsbOpen.Enabled = true;
                this.menuFileOpen.Enabled = true;
                this.tsbSave.Enabled = true;
                this.menuFileSave.Enabled = true;

                // Device
                this.tsbConnectDisconnect.Enabled = true;
                this.menuDeviceConnect.Enabled = true;
                this.tsbRead.Enabled = true;
                this.menuDeviceReadPITs.Enabled = true;
                this.tsbDeleteAll.Enabled = true;
                this.menuDeviceDeleteAll.Enabled = true;

                // PITs
                this.tsbGetPIT.Enabled = true;
                this.menuPITGet.Enabled = true;
                this.tsbAddPIT.Enabled = true;
                this.menuPITAdd.Enabled = true;
                this.tsbDeletePIT.Enabled = true;
                this.menuPITDelete.Enabled = true;

                // Setup
                this.tsbSet.Enabled = true;
                this.menuDeviceSet.Enabled = true;
                this.tsbImport.Enabled = true;
                this.menuDeviceRecordList.Enabled = true;
            }

            // Device: wait for PIT
            else if (aStateRP02 == MyStateRP02Change.PIT_from_reader_waiting)
            {
                // File
                this.tsbOpen.Enabled = false;
                this.menuFileOpen.Enabled = false;
                this.tsbSave.Enabled = false;
                this.menuFileSave.Enabled = false;

                // Device
                this.tsbConnectDisconnect.Enabled = false;
                this.menuDeviceConnect.Enabled = false;
                this.tsbRead.Enabled = false;
                this.menuDeviceReadPITs.Enabled = false;
                this.tsbDeleteAll.Enabled = false;
                this.menuDeviceDeleteAll.Enabled = false;

                // PITs
                this.tsbGetPIT.Enabled = true; // only for cancel
                this.menuPITGet.Enabled = true; // only for cancel
                this.tsbAddPIT.Enabled = false;
                this.menuPITAdd.Enabled = false;
                this.tsbDeletePIT.Enabled = false;
                this.menuPITDelete.Enabled = false;

                // Setup
                this.tsbSet.Enabled = false;
                this.menuDeviceSet.Enabled = false;
                this.tsbImport.Enabled = false;
                this.menuDeviceRecordList.Enabled = false;
            }
            else if (aStateRP02 == MyStateRP02Change.DisableButtons)
            {
                // File
                this.tsbOpen.Enabled = false;
                this.menuFileOpen.Enabled = false;
                this.tsbSave.Enabled = false;
                this.menuFileSave.Enabled = false;

                // Device
                this.tsbConnectDisconnect.Enabled = false;
                this.menuDeviceConnect.Enabled = false;
                this.tsbRead.Enabled = false;
                this.menuDeviceReadPITs.Enabled = false;
                this.tsbDeleteAll.Enabled = false;
                this.menuDeviceDeleteAll.Enabled = false;

                // PITs
                this.tsbGetPIT.Enabled = false;
                this.menuPITGet.Enabled = false;
                this.tsbAddPIT.Enabled = false;
                this.menuPITAdd.Enabled = false;
                this.tsbDeletePIT.Enabled = false;
                this.menuPITDelete.Enabled = false;

                // Setup
                this.tsbSet.Enabled = false;
                this.menuDeviceSet.Enabled = false;
                this.tsbImport.Enabled = false;
                this.menuDeviceRecordList.Enabled = false;
            }
        }

        /// <summary>
        /// Close communication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btClosePort_Click(object sender, EventArgs e)
        {
            // Closes the link only if a device object exists.
            if (this.RP02 == null) return;
            this.RP02.CloseCommunication();
        }

        /// <summary>
        /// Display list of PITs
        /// </summary>
        private void DisplayPITs(int aSelectIndex)
        {
            try
            {
                // Both layouts have 4 columns, so the DisplayedHistory flag decides whether the
                // history headers must be replaced.
                dgvPITs.Rows.Clear();
                dgvPITs.DefaultCellStyle.BackColor = this.dgvPITs.BackgroundColor;
                if (dgvPITs.ColumnCount != 4 || this.DisplayedHistory)
                {
                    dgvPITs.Columns.Clear();
                    dgvPITs.Columns.Add("position", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_position", "position"));
                    dgvPITs.Columns.Add("pit_number", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_number", "PIT number"));
                    dgvPITs.Columns.Add("mask", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_mask", "mask"));
                    dgvPITs.Columns.Add("description", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_description", "description"));
                }
                // The flag is set before the null check, so with no device object the grid still
                // switches to an empty PIT layout.
                DisplayedHistory = false;
                if (this.RP02 == null) return;
                // Only non-null, non-deleted entries get rows. The first cell holds Position as an
                // int, which delete and double-click read back.
                for (int i = 0; i < RP02.PITs.Count; i++)
                {
                    MyPIT_info info = RP02.PITs[i];
                    if (info != null && !info.IsDeleted)
                    {
                        int index = dgvPITs.Rows.Add(new object[] { info.Position, info.SerialNumber_HEX, info.Mask_str, info.Description_str });
                        // The matching row is selected and made the current cell, which also
                        // scrolls it into view.
                        if (aSelectIndex > -1 && info.Position == aSelectIndex)
                        {
                            dgvPITs.ClearSelection();
                            dgvPITs.Rows[index].Selected = true;
                            dgvPITs.CurrentCell = dgvPITs.Rows[index].Cells[0];
                        }
                    }
                }
                // With -1, the grid's default first-row selection is removed.
                if (aSelectIndex < 0) dgvPITs.ClearSelection();
            }
            catch { }
        }

        /// <summary>
        /// Display history
        /// </summary>
        private void DisplayHistory()
        {
            try
            {
                dgvPITs.Rows.Clear();
                dgvPITs.DefaultCellStyle.BackColor = this.dgvPITs.BackgroundColor;
                // Same rebuild rule as DisplayPITs, mirrored for the history layout.
                if (dgvPITs.ColumnCount != 4 || !this.DisplayedHistory)
                {
                    dgvPITs.Columns.Clear();
                    dgvPITs.Columns.Add("date", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_date", "date"));
                    dgvPITs.Columns.Add("position", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_position", "PIT position"));
                    dgvPITs.Columns.Add("mask", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_mask", "mask"));
                    dgvPITs.Columns.Add("description", MyLOCALIZATION.ValueFromKeyAndIndex("PIT_description", "description"));
                }
                DisplayedHistory = true;
                if (this.RP02 == null) return;
                for (int i = 0; i < RP02.History.Count; i++)
                {
                    MyHistory_info info = RP02.History[i];
                    // Here the position is stored as a string, unlike the int cell in the PIT
                    // layout.
                    if (info != null) dgvPITs.Rows.Add(new object[] { info.DateTime_str, info.Position_PIT.ToString(), info.Mask_str, info.Description_str });
                }
            }
            catch { }
        }

        /// <summary>
        /// Check if save data and save it
        /// </summary>
        /// <returns>0=OK, 1=cancel, -1 exception</returns>
        private int CheckSaveQuestion()
        {
            try
            {
                // With no device object or an empty grid there is nothing to save, so it returns 0
                // without asking.
                if (this.RP02 == null || this.dgvPITs.RowCount == 0) return 0;
                string s = "Message2";
                // A different question text is used when history is shown.
                if (this.DisplayedHistory) s = "Message3";
                DialogResult result = MyLOCALIZATION.ShowMessage(s, "Do you want save data to file?|Save?", this, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // A save that returns non-zero is treated the same as cancel.
                    if (this.DisplayedHistory)
                    { if (RP02.SaveCSV_History() != 0) return 1; }
                    else
                    { if (RP02.SaveCSV_PITs() != 0) return 1; }
                }
                else if (result == DialogResult.Cancel) return 1;
                return 0;
            }
            catch { return -1; }
        }

        /// <summary>
        /// Open file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuFileOpen_Click(object sender, EventArgs e)
        {
            // Ends without action before a device object exists, or when the user cancels the save
            // question.
            if (this.RP02 == null) return;
            int result = CheckSaveQuestion();
            if (result != 0) return;

            // The grid is refreshed even when reading the CSV fails, and the method then stops.
            result = this.RP02.ReadCSV_PITs();
            DisplayPITs(-1);
            if (result != 0) return;
            if (!RP02.IsConnected) return;
            // When connected, asks whether to replace the device contents with the loaded list.
            // Declining closes communication, which leaves the app working on the file.
            if (MyLOCALIZATION.ShowMessage("Message4", "Do you want re-write data\nin Device? (Delete record list!)|Re-write?", this, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The OFFLINE flag is cleared before the device is written.
                RP02.OFFLINE = false;
                List<MyPIT_info> writeList = new List<MyPIT_info>();
                for (int i = 0; i < RP02.PITs.Count; i++)
                { if (RP02.PITs[i] != null && !RP02.PITs[i].IsDeleted) writeList.Add(RP02.PITs[i]); }
                this.SetButtonsEnabled(MyStateRP02Change.DisableButtons);
                // The queue must be set before the delete-all request, because the RP02_deleted
                // callback reads it to start the write.
                _PITsToWrite = writeList;
                this.RP02.Send_W_DeleteAll();

            }
            else this.RP02.CloseCommunication();
        }

        /// <summary>
        /// Save file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuFileSave_Click(object sender, EventArgs e)
        {
            if (this.RP02 == null) return;
            // The save matches the current view. Return values are ignored here.
            if (this.DisplayedHistory) { this.RP02.SaveCSV_History(); return; }
            this.RP02.SaveCSV_PITs();
        
        }

        /// <summary>
        /// Close dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuFileExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Connect / Disconnect to RP02
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDeviceConnect_Click(object sender, EventArgs e)
        {
            // The device object is created on first use, with this form's state callback.
            if (this.RP02 == null) RP02 = new MyRP02(State_RP02_Changed);
            if (RP02.IsConnected)
            {
                // When disconnecting, the save question is asked only while history is shown.
                if (this.DisplayedHistory && CheckSaveQuestion()!=0) return;
                RP02.CloseCommunication();
                SetButtonsEnabled(MyStateRP02Change.RP02_disconnected);
            }
            else
            {
                // Opens on MyGLOBAL.COM_port_number, which comes from setup.ini or the connection
                // settings dialog. Opening happens only if the save question returns 0.
                if (CheckSaveQuestion() == 0) RP02.OpenCommunication(true, MyGLOBAL.COM_port_number);
            }
        }

        /// <summary>
        /// Read PITs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDeviceReadPITs_Click(object sender, EventArgs e)
        {
            try
            {
                if (RP02 == null || !RP02.IsConnected) return;
                // Works as a toggle: a second click during a PIT read stops it. Otherwise the flag
                // is set and a read starts from block 0.
                if (RP02.Comm_state == MyState.Q_PIT_return) RP02.Stop_reading_PITs();
                else
                {
                    MyGLOBAL.Reading_in_progress = true;
                    RP02.Send_Q_PITs8_return(0, false); // Read all PITs (block=0)
                }
            }
            catch (Exception ex)
            {
                // Unlike most handlers, this one logs the exception as an error instead of
                // ignoring it.
                MyGLOBAL.DisplayData(MessageType.Error, ex.ToString(), true);
            }
        }

        /// <summary>
        /// Delet all PITs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDeviceDeleteAll_Click(object sender, EventArgs e)
        {
            if (RP02 == null || !RP02.IsConnected) return;
            if (MyLOCALIZATION.ShowMessage("Message5", "Do you want delete all PITs from RP-02?|Delete?", this, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Leaves _PITsToWrite as it is. When that is null or empty, RP02_deleted only
                // refreshes the grid.
                this.RP02.Send_W_DeleteAll();
                this.SetButtonsEnabled(MyStateRP02Change.DisableButtons);
            }
        }

        /// <summary>
        /// Wait_for_PIT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuPITGet_Click(object sender, EventArgs e)
        {
            if (RP02 == null || !RP02.IsConnected) return;
            // Works as a toggle between waiting for a PIT at the reader and cancelling that wait.
            if (RP02.Comm_state == MyState.W_PIT_waiting) RP02.Stop_waiting_PIT();
            else RP02.Wait_for_PIT();
        }

        /// <summary>
        /// Add new PIT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuPITAdd_Click(object sender, EventArgs e)
        {
            if (this.RP02 == null) return;
            // Blank template with mask 255 and no description. AddPIT replaces position 0 with a
            // free slot.
            MyPIT_info newPIT = new MyPIT_info(0, MyGLOBAL.HexToByte("00 00 00 00 00"), 255, null);
            AddPIT(newPIT);
        }

        /// <summary>
        /// Delete PITs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuPITDelete_Click(object sender, EventArgs e)
        {
            // Deleting is allowed only in the PIT layout.
            if (this.RP02 == null || this.DisplayedHistory) return;
            if (this.dgvPITs.SelectedRows == null || this.dgvPITs.SelectedRows.Count == 0)
            {
                MyLOCALIZATION.ShowMessage("Message6", "There are selected no lines!|Error!", this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MyLOCALIZATION.ShowMessage("Message7", "Do you want to delete selected lines?|Delete?", this, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            List<int> deleteList = new List<int>();
            foreach (DataGridViewRow row in this.dgvPITs.SelectedRows)
            {
                // Reads the Position int that DisplayPITs put in the first cell. All selected
                // positions go out in one request, and completion arrives as PIT_deleted.
                int index = (int)row.Cells[0].Value;
                deleteList.Add(index);
            }
            if (this.RP02.PITs != null) this.RP02.Send_W_PIT_delete(deleteList);
        }

        /// <summary>
        /// RP02 - connection setting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDeviceConnectionSettings_Click(object sender, EventArgs e)
        {
            try
            {
                WinCOM winCOM = new WinCOM();
                MyGLOBAL.IgnoreWatchDog = true;
                winCOM.ShowDialog();
                MyGLOBAL.IgnoreWatchDog = false;
                if (winCOM.DialogResult == DialogResult.OK) 
                {
                    // Combo index 0 maps to -1, and entry n maps to port number n-1. For example,
                    // selecting index 3 gives 2.
                    int index = winCOM.cbCOMs.SelectedIndex - 1;
                    if (index < 0) index = -1;
                    if (index != MyGLOBAL.COM_port_number)
                    {
                        MyGLOBAL.COM_port_number = index;
                        
                        // Reconnect to new port
                        if (RP02 != null && RP02.IsConnected)
                        {
                            // Only closes the link. The next connect opens the port number stored
                            // above.
                            RP02.CloseCommunication();
                        }                        
                    }
                }
                // Refreshed so that time spent in the dialog is not counted as device silence.
                RP02._TimeLastPacketRecieved = DateTime.Now;
            }
            catch { }
        }

        /// <summary>
        /// Get RP02's setup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDeviceSet_Click(object sender, EventArgs e)
        {
            if (this.RP02 == null || !RP02.IsConnected) return;
            // The answer arrives as Setup_readed, which opens the setup dialog.
            RP02.Send_Q_setup();
        }

        /// <summary>
        /// Get RP02's history
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDeviceRecordList_Click(object sender, EventArgs e)
        {
            if (RP02 == null || !RP02.IsConnected) return;
            // Works as a toggle: a click during a history read stops it. Otherwise reading starts
            // at 0, and the result arrives as Histroy_readed.
            if (RP02.Comm_state == MyState.Q_History_return)
            {
                RP02.Stop_reading_History();
            }
            else
            {
                string msg = MyLOCALIZATION.ValueFromKeyAndIndex("LOG2", "Reading data");
                MyGLOBAL.DisplayData(MessageType.Normal, msg, false, true, true);
                RP02.Send_Q_History_return(0);
            }
        }

        /// <summary>
        /// Open file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbOpen_Click(object sender, EventArgs e)
        {
            // Toolbar handlers forward with a null sender; none of the menu handlers use it.
            menuFileOpen_Click(null, new EventArgs());
        }

        /// <summary>
        /// Save file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbSave_Click(object sender, EventArgs e)
        {
            menuFileSave_Click(null, new EventArgs());
        }

        /// <summary>
        /// Connect / Disconnect to device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbConnectDisconnect_Click(object sender, EventArgs e)
        {
            this.menuDeviceConnect_Click(null, new EventArgs());
        }

        /// <summary>
        /// Read PITs from device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbRead_Click(object sender, EventArgs e)
        {
            menuDeviceReadPITs_Click(null, new EventArgs());
        }

        /// <summary>
        /// Delete PITs from device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbDeleteAll_Click(object sender, EventArgs e)
        {
            menuDeviceDeleteAll_Click(null, new EventArgs());
        }

        /// <summary>
        /// Wait to PIT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbGetPIT_Click(object sender, EventArgs e)
        {
            menuPITGet_Click(null, new EventArgs());
        }

        /// <summary>
        /// Add new PIT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbAddPIT_Click(object sender, EventArgs e)
        {
            menuPITAdd_Click(null, new EventArgs());
        }

        /// <summary>
        /// Delete PIT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbDeletePIT_Click(object sender, EventArgs e)
        {
            menuPITDelete_Click(null, new EventArgs());
        }

        /// <summary>
        /// Device - setup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbSet_Click(object sender, EventArgs e)
        {
            menuDeviceSet_Click(null, new EventArgs());
        }

        /// <summary>
        /// Device - history
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbImport_Click(object sender, EventArgs e)
        {
            menuDeviceRecordList_Click(null, new EventArgs());
        }

        /// <summary>
        /// Double click on PIT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvPITs_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // The first cell's Position is used as an index into RP02.PITs. A header
                // double-click has RowIndex -1, throws, and is ignored by the catch.
                int index = (int)dgvPITs.Rows[e.RowIndex].Cells[0].Value;
                MyPIT_info pit = RP02.PITs[index];
                WinPIT winPIT = new WinPIT(pit);

                MyGLOBAL.IgnoreWatchDog = true;
                if (winPIT.ShowDialog(this) == DialogResult.OK)
                {
                    if (RP02 != null) RP02._TimeLastPacketRecieved = DateTime.Now;
                    MyGLOBAL.IgnoreWatchDog = false;

                    List<MyPIT_info> writeList = new List<MyPIT_info>();
                    // When the dialog moved the PIT, an entry with no serial and mask 255 is
                    // written to the old position first, followed by the new data in the same
                    // request.
                    if (pit.Position != winPIT._PIT.Position)
                    {
                        MyPIT_info deletePIT = new MyPIT_info(pit.Position, null, 255, null);
                        writeList.Add(deletePIT); // Delete old position
                    }
                    writeList.Add(winPIT._PIT); // Write new data
                    RP02.Send_W_PIT_write(writeList, false);
                }
                // The dialog is disposed, and the timestamp and watchdog are reset again so the
                // cancel path is covered too.
                winPIT.Dispose();
                if (RP02 != null) RP02._TimeLastPacketRecieved = DateTime.Now;
                MyGLOBAL.IgnoreWatchDog = false;
            }
            catch { }
        }

        /// <summary>
        /// OnTick of timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs every 500 ms and does nothing unless a progress message is set and the log
                // has items. It rewrites the first log item.
                if (MyGLOBAL.InProgressMsg == null || lbLOG.Items.Count == 0) return;
                // Cycles the suffix through ".", ".." and "...": appending to "..." gives four
                // characters, which resets it to ".".
                MyGLOBAL.InProgress = MyGLOBAL.InProgress + ".";
                if (MyGLOBAL.InProgress.Length > 3) MyGLOBAL.InProgress = ".";
                string s = MyGLOBAL.InProgressTime.ToLongTimeString() + "  ";
                // The timestamp prefix is shown only when LOG_TIME is on.
                if (!MyGLOBAL.LOG_TIME) s = "";
                lbLOG.Items[0] = s + MyGLOBAL.InProgressMsg + MyGLOBAL.InProgress;
            }
            catch { }
        }

        /// <summary>
        /// Display about form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuHelpAbout_Click(object sender, EventArgs e)
        {
            try
            {
                WinAbout winAbout = new WinAbout();
                // Shown modally with this form as owner.
                winAbout.ShowDialog(this);
            }
            catch { }
        }

        /// <summary>
        /// Form closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Settings are stored before the link is closed and the device reference dropped.
                MyGLOBAL.WriteSettings();
                if (RP02 != null) RP02.CloseCommunication();
                RP02 = null;
            }
            catch { }
        }

        /// <summary>
        /// Button for testing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDEBUG_Click(object sender, EventArgs e)
        {
            try
            {
                // Test send from the DEBUG menu, which is visible only in debug mode. Any
                // exception is ignored.
                RP02.SendTry();
            }
            catch { }
        }
    }
}
