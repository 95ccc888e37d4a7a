/*
 * Shows the program name and the executing assembly's version in a fixed dialog whose texts are
 * localized by tag; any error while building it is only shown in DEBUG mode.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ctecka
{
    /// <summary>
    /// Dialog about the program
    /// </summary>
    public partial class WinAbout : Form
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WinAbout()
        {
            try
            {
                InitializeComponent();
                MyLOCALIZATION.SetLanguage(this.Controls);
                MyLOCALIZATION.SetTextFromKeyAndIndex(this, this.Tag, MyGLOBAL.LanguageIndex);
                // Appends to the already localized label text, so it must run after SetLanguage.
                lVersion.Text += " " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG) MessageBox.Show("Form error:\n" + ex.ToString());
            }
        }
    }
}
