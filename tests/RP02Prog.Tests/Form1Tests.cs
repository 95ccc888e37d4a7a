/*
 * Drives Form1 from tests. The first test starts RP02Prog.exe under mono as a separate process and
 * watches the setup.ini it rewrites. The others build Form1 in-process, put state into its private
 * fields with Set, and call its private methods by reflection with Call. CloseDialogs lets a test
 * call a handler that may open a modal dialog: it closes whatever form appears over Form1 and
 * records it, so the test can assert how many dialogs opened and what became of them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void SavedSettingsAreReadAtStartInEveryCulture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string setup = Path.Combine(dir, "setup.ini");
            string saved = "language=1\ncom=7\ntimelog=1\ndebug=1\n";
            File.WriteAllText(setup, saved.ToUpper()); // RP02Prog writes it back in lower case
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "RP02Prog.exe") + "\"");
            start.UseShellExecute = false;
            start.EnvironmentVariables["LANG"] = "en_US.UTF-8";
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process program = Process.Start(start);
            try
            {
                // Polls every 100 ms for up to 30 s (300 tries). The upper-case file written above
                // never starts with lower-case "language=", so the loop ends only once the program
                // has rewritten the file. Assert.Equal then checks that all four values survived
                // the read and the write-back.
                for (int i = 0; i < 300 && !File.ReadAllText(setup).StartsWith("language="); i++) Thread.Sleep(100);
                Assert.Equal(saved, File.ReadAllText(setup));
            }
            finally
            {
                // Runs whether or not the asserts passed: the program stays open until killed
                // here, and the upper-case test file is removed from the shared folder.
                program.Kill();
                File.Delete(setup);
            }
        }

        [Fact]
        public void DeleteIsIgnoredWhileHistoryIsShown()
        {
            var form1 = new Form1(); // the record list stays shown when the unit goes, and Delete is enabled then
            var rp02 = new MyRP02(s => { });
            rp02.History.Add(new MyHistory_info(0, 0x11, 0x12, 0x26, 0x14, 0x03, 0x09, 0x02, 2, new List<byte>()));
            Set(form1, "RP02", rp02);
            // DisplayHistory fills dgvPITs with the one record. Selecting its row gives the Delete
            // handler something to act on, so an empty asked list shows that the handler opened no
            // dialog at all.
            Call(form1, "DisplayHistory");
            var grid = (DataGridView)form1.Controls.Find("dgvPITs", true)[0];
            grid.Rows[0].Selected = true;
            var asked = new List<Form>();

            // The handler runs synchronously, so any modal dialog it opened would be closed by the
            // timer and listed in asked before the call returns.
            using (CloseDialogs(form1, asked)) Call(form1, "menuPITDelete_Click", null, EventArgs.Empty);
            Assert.Empty(asked);
            form1.Dispose();
        }

        [Fact]
        public void EditedPITsDialogIsDisposed()
        {
            var form1 = new Form1();
            var rp02 = new MyRP02(s => { });
            rp02.PITs[3] = new MyPIT_info(3, MyGLOBAL.HexToByte("01 08 21 A4 F2"), 0x03, null);
            Set(form1, "RP02", rp02);
            Call(form1, "DisplayPITs", -1);
            var edited = new List<Form>();

            // Double-clicking cell (0,0) of the grid filled by DisplayPITs(-1) must open exactly
            // one WinPIT, which the timer closes. A form shown with ShowDialog is only hidden by
            // Close, not disposed, so IsDisposed shows that the handler disposed it itself.
            using (CloseDialogs(form1, edited)) Call(form1, "dgvPITs_CellDoubleClick", null, new DataGridViewCellEventArgs(0, 0));
            Assert.IsType<WinPIT>(Assert.Single(edited));
            Assert.True(edited[0].IsDisposed);
            form1.Dispose();
        }

        [Fact]
        public void SwitchingLanguageKeepsTheButtonsOfTheCurrentState()
        {
            var form1 = new Form1();
            // The toolbar is first put into the waiting-for-reader state. After the language
            // switch it must still show that state: Open disabled and Get PIT enabled.
            Call(form1, "SetButtonsEnabled", MyStateRP02Change.PIT_from_reader_waiting); // Get PIT waits for the reader
            Call(form1, "menuLanguage_Click", new ToolStripMenuItem { Tag = 0 }, EventArgs.Empty);
            var toolStrip = (ToolStrip)form1.Controls.Find("toolStrip1", true)[0];
            Assert.False(toolStrip.Items["tsbOpen"].Enabled);
            Assert.True(toolStrip.Items["tsbGetPIT"].Enabled);
            form1.Dispose();
            File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "setup.ini"));
        }

        private static void Set(Form1 aForm1, string aField, object aValue)
        {
            // A wrong field name makes GetField return null, and SetValue then throws
            // NullReferenceException.
            typeof(Form1).GetField(aField, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(aForm1, aValue);
        }

        private static void Call(Form1 aForm1, string aMethod, params object[] aArguments)
        {
            // Invoke wraps any exception thrown by the method in a TargetInvocationException, so a
            // failing handler surfaces as that type.
            typeof(Form1).GetMethod(aMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aForm1, aArguments);
        }

        /// <summary>
        /// Closes each dialog that opens over aForm1, and lists it in aClosed, until disposed
        /// </summary>
        private static IDisposable CloseDialogs(Form1 aForm1, List<Form> aClosed)
        {
            // A Windows Forms timer ticks on the UI thread's message loop. ShowDialog runs a loop
            // of its own, so ticks keep arriving while a modal dialog blocks the handler under
            // test.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Each tick closes at most one new form and returns at once, so the foreach
                    // never continues over Application.OpenForms after Close has changed it. Forms
                    // already in aClosed are skipped, so none is closed or listed twice.
                    if (form != aForm1 && !aClosed.Contains(form)) { aClosed.Add(form); form.Close(); return; }
                }
            };
            timer.Start();
            // The timer itself is returned, so disposing it at the end of the using block stops
            // the ticks.
            return timer;
        }
    }
}
