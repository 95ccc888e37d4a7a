/*
 * Edits one PIT record: the constructor spreads the given record's position, hex number, low four
 * mask bits and description over the controls. OK packs them back into a new record in _PIT, which
 * the caller reads after DialogResult OK; Cancel leaves _PIT null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Dialog to edit one PIT (position, number, mask, description)
    /// </summary>
    public partial class WinPIT : Form
    {
        public MyPIT_info _PIT = null;
        private CheckBox[] _cbMask;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aPIT">PIT to edit</param>
        public WinPIT(MyPIT_info aPIT)
        {
            try
            {
                InitializeComponent();
                MyLOCALIZATION.SetLanguage(this.Controls);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, this.Tag, MyGLOBAL.LanguageIndex);
                _cbMask = new CheckBox[] { cbMask0, cbMask1, cbMask2, cbMask3 };

                nudPosition.Value = aPIT.Position;
                tbNumber.Text = aPIT.SerialNumber_HEX;
                for (int i = 0; i < _cbMask.Length; i++)
                {
                    // Bit i of the mask drives checkbox i, e.g. Mask 0x05 checks boxes 0 and 2.
                    _cbMask[i].Checked = ((aPIT.Mask >> i) & 0x01) == 1;
                }
                tbDescription.Text = aPIT.Description_str;
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG) MessageBox.Show("Form error:\n" + ex.ToString());
            }
        }

        /// <summary>
        /// OK - build the PIT, the dialog stays open when the number isn't 5 hex bytes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                List<byte> number = null;
                try { number = MyGLOBAL.HexToByte(tbNumber.Text); }
                catch { }
                // A parse error leaves number null; "01 02 03 04" parses to four bytes and is
                // rejected too, and returning without a DialogResult keeps the dialog open.
                if (number == null || number.Count != 5)
                {
                    MyLOCALIZATION.ShowMessage("Message8", "Bad hexadecimal data!|Error!", this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                byte mask = 0x00;
                for (int i = 0; i < _cbMask.Length; i++)
                {
                    if (_cbMask[i].Checked) mask |= (byte)(0x01 << i);
                }
                List<byte> description = new List<byte>();
                // Pads the description with spaces or cuts it to exactly 16 bytes; each char is
                // cast to one byte, keeping only its low byte.
                for (int i = 0; i < 0x10; i++)
                {
                    if (tbDescription.Text.Length > i) description.Add((byte)tbDescription.Text[i]);
                    else description.Add((byte)' ');
                }
                _PIT = new MyPIT_info((int)nudPosition.Value, number, mask, description);
                // Setting DialogResult closes the modal dialog; bOK has no DialogResult of its
                // own, so a failed check does not close it.
                this.DialogResult = DialogResult.OK;
            }
            catch { }
        }
    }
}
