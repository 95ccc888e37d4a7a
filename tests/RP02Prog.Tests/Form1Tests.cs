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
                for (int i = 0; i < 300 && !File.ReadAllText(setup).StartsWith("language="); i++) Thread.Sleep(100);
                Assert.Equal(saved, File.ReadAllText(setup));
            }
            finally
            {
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
            typeof(Form1).GetField("RP02", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form1, rp02);
            typeof(Form1).GetMethod("DisplayHistory", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form1, null);
            var grid = (DataGridView)form1.Controls.Find("dgvPITs", true)[0];
            grid.Rows[0].Selected = true;
            bool asked = false;
            var closeMessage = new System.Windows.Forms.Timer { Interval = 100 };
            closeMessage.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form != form1) { asked = true; form.Close(); return; }
                }
            };
            closeMessage.Start();

            typeof(Form1).GetMethod("menuPITDelete_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form1, new object[] { null, EventArgs.Empty });
            closeMessage.Stop();
            Assert.False(asked);
            form1.Dispose();
        }
    }
}
