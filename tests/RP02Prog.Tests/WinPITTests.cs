/*
 * Drives the WinPIT dialog from WinForms timers while ShowDialog runs its modal loop: a four-byte
 * serial number is refused with a message box that a second timer closes, then a five-byte one is
 * accepted and the dialog returns OK with a new MyPIT_info.
 */
using System.Windows.Forms;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    public class WinPITTests
    {
        [Fact]
        public void BadNumberIsRefusedAndGoodOneBuildsThePIT()
        {
            var winPIT = new WinPIT(new MyPIT_info(5, MyGLOBAL.HexToByte("01 02 03 04 05"), 0x09, null));
            Control number = winPIT.Controls["tbNumber"];
            Control description = winPIT.Controls["tbDescription"];
            string message = null;
            bool stayedOpen = false;

            // Ticks run on the UI thread inside the modal loops; any open form other than winPIT
            // is taken as the message box, and its title is kept in message.
            var closeMessage = new Timer { Interval = 100 };
            closeMessage.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form != winPIT)
                    {
                        closeMessage.Stop();
                        message = form.Text;
                        form.Close();
                        return;
                    }
                }
            };
            var drive = new Timer { Interval = 100 };
            drive.Tick += (s, e) =>
            {
                drive.Stop();
                number.Text = "01 02 03 04";
                closeMessage.Start();
                ((Button)winPIT.AcceptButton).PerformClick();
                // PerformClick returns only after the message box is closed, so at this point the
                // dialog must still be open with no PIT built.
                stayedOpen = winPIT.Visible && winPIT._PIT == null;
                number.Text = "0a 0b 0c 0d 0e";
                description.Text = "Gate";
                ((Button)winPIT.AcceptButton).PerformClick();
            };
            drive.Start();

            Assert.Equal(DialogResult.OK, winPIT.ShowDialog());
            Assert.NotNull(message);
            Assert.True(stayedOpen);
            // Position and mask come from the PIT passed in, the serial number and description
            // from the text boxes, with the description padded to 16 characters.
            Assert.Equal(5, winPIT._PIT.Position);
            Assert.Equal("0A 0B 0C 0D 0E", winPIT._PIT.SerialNumber_HEX);
            Assert.Equal(0x09, winPIT._PIT.Mask);
            Assert.Equal("Gate            ", new string(System.Array.ConvertAll(winPIT._PIT.Description.ToArray(), b => (char)b)));
        }
    }
}
