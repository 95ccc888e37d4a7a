using System;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Dialog to choose the COM port of the device ("Auto" = search all ports)
    /// </summary>
    public partial class WinCOM : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WinCOM()
        {
            try
            {
                InitializeComponent();
                MyLOCALIZATION.SetLanguage(this.Controls);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, this.Tag, MyGLOBAL.LanguageIndex);

                // Index 0 is "Auto" and index n+1 is "COMn".
                cbCOMs.Items.Add("Auto");
                for (int i = 0; i < 256; i++)
                {
                    cbCOMs.Items.Add("COM" + i.ToString());
                }
                // So -1 selects "Auto". A number outside -1..255 throws here, and the error is
                // caught below.
                cbCOMs.SelectedIndex = MyGLOBAL.COM_port_number + 1;
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG) MessageBox.Show("Form error:\n" + ex.ToString());
            }
        }
    }
}
