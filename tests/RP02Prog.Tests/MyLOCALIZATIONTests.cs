/*
 * Loads the shipped language.ini from the test folder and checks MyLOCALIZATION: lookups by
 * language index, a default for missing keys, and SetLanguage on each form. Every control,
 * tool-strip item and menu item whose Tag is a non-empty string must end up with the second
 * language's value for that key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ctecka;
using Xunit;

namespace RP02Prog.Tests
{
    public class MyLOCALIZATIONTests : IDisposable
    {
        private static readonly string IniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "language.ini");

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the static
        /// LanguageIndex is back at 0 after every test here.
        /// </summary>
        public void Dispose()
        {
            MyGLOBAL.LanguageIndex = 0;
        }

        [Fact]
        public void ShippedFileHasBothLanguagesAndFallsBack()
        {
            MyLOCALIZATION.Load(IniPath);
            // Languages holds one name per language, in index order.
            Assert.Equal(new List<string> { "English", "Čeština" }, MyLOCALIZATION.ValuesFromKey("Languages"));
            MyGLOBAL.LanguageIndex = 0;
            Assert.Equal("Device is disconnected!", MyLOCALIZATION.ValueFromKeyAndIndex("LOG16", "default"));
            MyGLOBAL.LanguageIndex = 1;
            Assert.Equal("Zařízení je odpojeno!", MyLOCALIZATION.ValueFromKeyAndIndex("LOG16", "default"));
            Assert.Equal("default", MyLOCALIZATION.ValueFromKeyAndIndex("No such key", "default"));
        }

        [Fact]
        public void SwitchingLanguageChangesEveryTaggedText()
        {
            // Index 1 is set before the forms are built, and every text is then checked against
            // index 1's value.
            MyGLOBAL.LanguageIndex = 1;
            var forms = new Form[] { new Form1(), new WinPassword(), new WinPIT(new MyPIT_info(0, null, 0, null)),
                                     new WinSetup(new List<byte>(new byte[7])), new WinCOM(), new WinAbout() };
            MyLOCALIZATION.Load(IniPath);
            int checkedTexts = 0;
            foreach (Form form in forms)
            {
                MyLOCALIZATION.SetLanguage(form.Controls);
                checkedTexts += CheckTexts(form.Controls);
                form.Dispose();
            }
            // Requires that more than 40 tagged texts were actually compared, not only that none
            // mismatched.
            Assert.True(checkedTexts > 40, checkedTexts.ToString());
        }

        [Fact]
        public void TextIsSetOnEveryKindOfControl()
        {
            var controls = new Control[] { new Button(), new TextBox(), new Form1() };
            MyLOCALIZATION.Load(IniPath);
            foreach (Control control in controls)
            {
                // The index is passed explicitly, here 1, so the result does not depend on
                // LanguageIndex. For Form1, Text is the window title.
                MyLOCALIZATION.SetTextFromKeyAndIndex(control, "LOG16", 1);
                Assert.Equal("Zařízení je odpojeno!", control.Text);
                control.Dispose();
            }
        }

        private static int CheckTexts(Control.ControlCollection aControls)
        {
            int n = 0;
            foreach (Control control in aControls)
            {
                n += CheckText(control.Tag, control.Text);
                n += CheckTexts(control.Controls);
                // A ToolStrip's items are not in its Controls collection, so they are walked
                // separately.
                if (control is ToolStrip) n += CheckTexts(((ToolStrip)control).Items);
            }
            return n;
        }

        private static int CheckTexts(ToolStripItemCollection aItems)
        {
            int n = 0;
            foreach (ToolStripItem item in aItems)
            {
                n += CheckText(item.Tag, item.Text);
                // Submenus are reached recursively through DropDownItems.
                if (item is ToolStripMenuItem) n += CheckTexts(((ToolStripMenuItem)item).DropDownItems);
            }
            return n;
        }

        private static int CheckText(object aTag, string aText)
        {
            string tag = aTag as string;
            // An empty tag, or a Tag that is not a string, counts 0. Every other tag must have
            // exactly two values in the file, and the text must equal values[1].
            if (string.IsNullOrEmpty(tag)) return 0;
            List<string> values = MyLOCALIZATION.ValuesFromKey(tag);
            Assert.True(values != null && values.Count == 2, "language.ini lacks " + tag);
            Assert.Equal(values[1], aText);
            return 1;
        }
    }
}
