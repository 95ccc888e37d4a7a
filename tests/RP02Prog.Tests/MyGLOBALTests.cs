/*
 * Checks how MyGLOBAL.DisplayData fills the static LOG_lb list box. A message flagged as in
 * progress stays open, a later in-progress message replaces it, and a short follow-up completes it
 * as "text... follow-up". The line passed true as the second argument is not listed, and the
 * newest line comes first.
 */
using System.Linq;
using System.Windows.Forms;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    public class MyGLOBALTests
    {
        [Fact]
        public void DisplayDataLineRules()
        {
            MyGLOBAL.LOG_lb = new ListBox();
            MyGLOBAL.DisplayData(MessageType.Normal, "Searching device", false, true, true);
            MyGLOBAL.DisplayData(MessageType.Normal, "X", false, false, false);
            MyGLOBAL.DisplayData(MessageType.Normal, "Reading data 8/1000", false, true, true);
            MyGLOBAL.DisplayData(MessageType.Normal, "Reading data 16/1000", false, false, true);
            Assert.Equal("Reading data 16/1000", MyGLOBAL.InProgressMsg);
            MyGLOBAL.DisplayData(MessageType.Normal, "OK", false, false, false);
            MyGLOBAL.DisplayData(MessageType.Normal, "raw frame", true);
            MyGLOBAL.DisplayData(MessageType.Normal, "Device is disconnected!", false);

            Assert.Equal(new object[] { "Device is disconnected!", "Reading data 16/1000... OK", "Searching device... X" }, MyGLOBAL.LOG_lb.Items.Cast<object>());
            Assert.Null(MyGLOBAL.InProgressMsg);
            // LOG_lb is static, so it is cleared here for later tests.
            MyGLOBAL.LOG_lb = null;
        }
    }
}
