using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Global settings, state, hex conversions and the log of the application
    /// </summary>
    public static class MyGLOBAL
    {
        #region settings

        public static bool DEBUG = false;
        public static int COM_port_number = -1; //-1 = search all ports
        public static int LanguageIndex = 0;
        public static bool LOG_TIME = false;

        /// <summary>
        /// Writes settings to setup.ini beside the application
        /// </summary>
        public static void WriteSettings()
        {
            // Writes key=value lines with booleans as 1/0 and overwrites any existing file. Errors
            // are ignored.
            StreamWriter sw = null;
            try
            {
                var startupPath = new FileInfo(Application.ExecutablePath);
                sw = new StreamWriter(startupPath.DirectoryName + "\\" + "setup.ini");
                sw.WriteLine("language=" + LanguageIndex.ToString());
                sw.WriteLine("com=" + COM_port_number.ToString());
                sw.WriteLine("timelog=" + (LOG_TIME ? "1" : "0"));
                sw.WriteLine("debug=" + (DEBUG ? "1" : "0"));
            }
            catch { }
            finally
            {
                // Closed in finally so the file handle is released even when a write fails.
                if (sw != null) sw.Close();
            }
        }

        #endregion

        #region state

        /// <summary>
        /// When true, the opening watchdog neither stops nor reports.
        /// </summary>
        public static bool IgnoreWatchDog = false;
        public static bool Reading_in_progress = false;
        public static string Password_last = null;

        #endregion

        #region hex

        /// <summary>
        /// Bytes as upper-case hex, separated by spaces ("01 08 21 A4 F2")
        /// </summary>
        public static string ByteToHex(byte[] aBytes)
        {
            // BitConverter separates bytes with '-', e.g. "01-08-21", which becomes "01 08 21". An
            // empty array gives "".
            return BitConverter.ToString(aBytes).Replace("-", " ");
        }

        /// <summary>
        /// Byte as two hex digits ("05")
        /// </summary>
        public static string ByteToHex(byte aByte)
        {
            return aByte.ToString("X2");
        }

        /// <summary>
        /// Hex text separated by spaces to bytes. Throws an exception on text that isn't hex.
        /// </summary>
        public static List<byte> HexToByte(string aHex)
        {
            List<byte> bytes = new List<byte>();
            // Empty entries are skipped, so repeated or edge spaces do no harm: " 01  a4 " gives
            // [0x01, 0xA4]. A value above FF throws OverflowException.
            foreach (string s in aHex.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                bytes.Add(Convert.ToByte(s, 16));
            }
            return bytes;
        }

        #endregion

        #region log

        public static RichTextBox LOG_rtb = null;
        public static ListBox LOG_lb = null;
        public static System.Windows.Forms.Timer LOG_timer = null;
        public static string InProgressMsg = null;
        public static string InProgress = null;
        public static DateTime InProgressTime = DateTime.Now;

        /// <summary>
        /// Displays a message on a new line of the log
        /// </summary>
        public static void DisplayData(MessageType aType, string aText, bool aDebug)
        {
            DisplayData(aType, aText, aDebug, true, false);
        }

        /// <summary>
        /// Displays a message: a debug message to LOG_rtb (only in DEBUG), else to LOG_lb (newest line on top)
        /// </summary>
        /// <param name="aNewLine">true = new line, false = the top line is changed</param>
        /// <param name="aInProgress">true = the text replaces the top line and is in progress, false = the text is appended to the top line</param>
        public static void DisplayData(MessageType aType, string aText, bool aDebug, bool aNewLine, bool aInProgress)
        {
            try
            {
                Control control = aDebug ? (Control)LOG_rtb : LOG_lb;
                // Debug text is dropped unless DEBUG is set. Nothing is shown until the target
                // control has been assigned.
                if (control == null || (aDebug && !DEBUG))
                {
                    return;
                }
                if (control.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the UI thread has shown the message.
                    control.Invoke(new Action(() => DisplayData(aType, aText, aDebug, aNewLine, aInProgress)));
                    return;
                }

                if (aDebug)
                {
                    Color[] colors = { Color.Blue, Color.Green, Color.Black, Color.Orange, Color.Red };
                    LOG_rtb.SelectionStart = LOG_rtb.TextLength;
                    // (int)aType must be 0..4; any other value throws, the exception is swallowed,
                    // and the message is lost.
                    LOG_rtb.SelectionColor = colors[(int)aType];
                    // Trailing newlines are collapsed into one, so "x\n\n" adds a single line.
                    LOG_rtb.AppendText(aText.TrimEnd('\n') + "\n");
                    LOG_rtb.ScrollToCaret();
                    return;
                }

                string time = LOG_TIME ? DateTime.Now.ToLongTimeString() + "  " : "";
                // An empty list always gets an insert, even when a top-line update was asked for.
                if (aNewLine || LOG_lb.Items.Count == 0)
                {
                    LOG_lb.Items.Insert(0, time + aText);
                }
                else if (aInProgress)
                {
                    LOG_lb.Items[0] = time + aText;
                }
                else if (InProgressMsg != null)
                {
                    time = LOG_TIME ? InProgressTime.ToLongTimeString() + "  " : "";
                    // The in-progress line is rebuilt with its own start time, e.g. "Reading"
                    // followed by "done" gives "Reading... done".
                    LOG_lb.Items[0] = time + InProgressMsg + "... " + aText;
                }
                else
                {
                    LOG_lb.Items[0] = LOG_lb.Items[0].ToString() + " " + aText;
                }

                // Every call that is not in progress clears InProgressMsg, so a completion text is
                // joined to an in-progress line only once.
                if (aInProgress)
                {
                    InProgressMsg = aText;
                    InProgress = "";
                    InProgressTime = DateTime.Now;
                }
                else
                {
                    InProgressMsg = null;
                }
            }
            catch { }
        }

        #endregion
    }
}
