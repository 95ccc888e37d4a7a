/*
 * Sets up global exception handling and then runs Form1 as the main window. Exceptions on the UI
 * thread go to Application_ThreadException, which shows details only in DEBUG and lets the app
 * continue. Other unhandled exceptions go to CurrentDomain_UnhandledException, which shows a
 * message and always ends with Application.Exit.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace ctecka
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the domain handler can check whether the window is visible.
        /// </summary>
        private static ctecka.Form1 MainForm;

        /// <summary>
        /// Hlavní vstupní bod aplikace.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // CatchException sends UI-thread exceptions to ThreadException instead of ending
                // the process. This must happen before any form is created.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                MainForm = new ctecka.Form1();
                Application.Run(MainForm);
            }
            catch (Exception ex)
            {
                if (MyGLOBAL.DEBUG == true)
                {
                    MessageBox.Show(null, "(Main) Unexpected error!\n" + ex.ToString() + "\n\n" + ex.Message + "\n\n" + ex.Source + "\n\n" + ex.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception e_ = null;
                if (e != null)
                {
                    // Only the text of ExceptionObject is kept. The wrapping Exception was never
                    // thrown, so its StackTrace and Source are empty.
                    e_ = new Exception(e.ExceptionObject.ToString());
                }

                // A message is shown only when the main window is visible. Otherwise the handler
                // waits 10 seconds before exiting.
                if (MainForm != null && MainForm.Visible == true)
                {
                    if (MyGLOBAL.DEBUG == true)
                    {
                        MessageBox.Show(null, "(Domain) Unexpected error!\n" + e_.ToString() + "\n\n" + e_.Message + "\n\n" + e_.Source + "\n\n" + e_.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MyLOCALIZATION.ShowMessage("Message10", //Critical error! Application will be terminated!|Critical Error!
                                       "Critical error! Application will be terminated!|Critical Error!", null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    Thread.Sleep(10000);
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even if showing the message failed, so the application always exits.
                Application.Exit();
            }
        } //CurrentDomain_UnhandledException

        public static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                Exception e_ = null;
                if (e != null)
                {
                    e_ = e.Exception;
                }

                // Outside DEBUG the exception is silently dropped and the message loop goes on.
                if (MyGLOBAL.DEBUG == true)
                {
                    MessageBox.Show(null, "(Thread exception) Unexpected error!\n" + e_.ToString() + "\n\n" + e_.Message + "\n\n" + e_.Source + "\n\n" + e_.StackTrace, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch
            {
            }
        }

    } //class Program
}
