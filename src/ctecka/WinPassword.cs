using System;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Dialog to input the password of the device
    /// </summary>
    public partial class WinPassword : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WinPassword()
        {
            // Localization runs after InitializeComponent, so the tagged controls exist; failures
            // show only under MyGLOBAL.DEBUG.
            try
            {
                InitializeComponent();
                MyLOCALIZATION.SetLanguage(this.Controls);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, this.Tag, MyGLOBAL.LanguageIndex);
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG) MessageBox.Show("Form error:\n" + ex.ToString());
            }
        }
    }
}
