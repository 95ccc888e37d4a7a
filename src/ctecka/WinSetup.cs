using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Dialog to edit the setup of the device and to change its password
    /// </summary>
    public partial class WinSetup : Form
    {
        public List<byte> _DataSetup = null;
        public string _PasswordChange = null;
        /// <summary>
        /// This byte is kept as received and put back in front on OK; only the 6 setting bytes are
        /// edited.
        /// </summary>
        private byte _FirstByte;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aDataSetup">7 setup bytes from the device (10xxxxxx + 6 setting bytes)</param>
        public WinSetup(List<byte> aDataSetup)
        {
            try
            {
                InitializeComponent();
                MyLOCALIZATION.SetLanguage(this.Controls);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, this.Tag, MyGLOBAL.LanguageIndex);

                _FirstByte = aDataSetup[0];
                // aDataSetup needs at least 7 bytes; fewer throws, and the error is only shown
                // under DEBUG.
                tbSetup.Text = MyGLOBAL.ByteToHex(aDataSetup.GetRange(1, 6).ToArray());
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG) MessageBox.Show("Form error:\n" + ex.ToString());
            }
        }

        /// <summary>
        /// OK - build the setup, the dialog stays open when the setting isn't 6 hex bytes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                List<byte> setup = null;
                try { setup = MyGLOBAL.HexToByte(tbSetup.Text); }
                catch { }
                // The setting must be exactly 6 bytes; otherwise the dialog stays open with
                // DialogResult unset.
                if (setup == null || setup.Count != 6)
                {
                    MyLOCALIZATION.ShowMessage("Message8", "Bad hexadecimal data!|Error!", this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                _DataSetup = new List<byte>();
                _DataSetup.Add(_FirstByte);
                _DataSetup.AddRange(setup);
                _PasswordChange = tbPassword.Text;
                // An empty box gives null rather than an empty password.
                if (_PasswordChange == "") _PasswordChange = null;
                // _DataSetup and _PasswordChange stay null when the dialog is cancelled.
                this.DialogResult = DialogResult.OK;
            }
            catch { }
        }
    }
}
