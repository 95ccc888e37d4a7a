/*
 * Loads localized strings from a text file into two parallel lists, then applies them to Windows
 * Forms controls, tool strip items and message boxes. Load must run first; until then every lookup
 * returns null and controls keep their text. Each key maps to a list holding one string per
 * language, and a control's Tag supplies its key. SetLanguage walks control and menu trees
 * recursively, while ShowMessage splits a looked-up value into message text and caption.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows;
using System.Windows.Forms;
using System.IO;

namespace ctecka
{
    public static class MyLOCALIZATION
    {
        /// <summary>
        /// Keys and ValuesForKey are parallel: the value list at position i belongs to the key at
        /// position i, and Load replaces both together.
        /// </summary>
        static List<string> Keys = null;
        static List<List<string>> ValuesForKey = null;

        public static List<string> ValuesFromKey(string aKey)
        {
            if (Keys == null)
            {
                return null;
            }

            // IndexOf returns the first match, so if a key appears twice in the file, only its
            // first block is reachable.
            int index = Keys.IndexOf(aKey);

            if (index < 0)
            {
                return null;
            }

            if (ValuesForKey == null || ValuesForKey.Count - 1 < index)
            {
                return null;
            }

            return ValuesForKey[index];
        }

        public static string ValueFromKeyAndIndex(object aKey, string aDefaultText)
        {
            if (aKey == null)
            {
                return null;
            }

            string tagS = aKey.ToString();

            List<string> list = ValuesFromKey(tagS);

            // A missing key, or a list shorter than the language index, falls back to
            // aDefaultText. For example, with index 2 and only two lines under a key, the default
            // is returned.
            if (list == null || list.Count - 1 < MyGLOBAL.LanguageIndex)
            {
                return aDefaultText;
            }

            return list[MyGLOBAL.LanguageIndex];
        }

        public static void SetTextFromKeyAndIndex(object aControl, object aKey, int aLanguageIndex)
        {
            try
            {
                if (aControl == null)
                {
                    return;
                }

                if (aKey == null)
                {
                    return;
                }

                string tagS = aKey.ToString();

                List<string> list = ValuesFromKey(tagS);

                if (list == null || list.Count - 1 < aLanguageIndex)
                {
                    return;
                }

                // A ToolStripButton is not a Control, so it needs its own branch; any other object
                // is left unchanged.
                if (aControl is Control)
                {
                    (aControl as Control).Text = list[aLanguageIndex];
                }
                else if (aControl.GetType() == typeof(ToolStripButton))
                {
                    (aControl as ToolStripButton).Text = list[aLanguageIndex];
                }
            }
            catch { }
        }

        /// <summary>
        /// Nahraje lokalizacni texty ze souboru.
        /// </summary>
        public static void Load(string aFileName)
        {
            StreamReader reader = null;

            try
            {
                // The lists are created before the file is opened, so a failed open leaves an
                // empty table rather than the previous one.
                Keys = new List<string>();
                ValuesForKey = new List<List<string>>();

                reader = new StreamReader(aFileName, Encoding.GetEncoding(1250));     // cs

                string line = null;

                // Value lines that come before the first key header go into this initial list,
                // which is never stored, so they are ignored.
                List<string> valuesForKey = new List<string>();

                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();

                    // A header is a trimmed line in square brackets. Requiring a length above one
                    // keeps a lone '[' from being a key, while '[]' gives an empty key. Each later
                    // non-empty line is the next language's text: '[Ok]', 'OK', 'Budiz' gives key
                    // Ok with index 0 'OK' and index 1 'Budiz'.
                    if (line.Length > 1 && line[0] == '[' && line[line.Length - 1] == ']')    // klic
                    {
                        valuesForKey = new List<string>();

                        Keys.Add(line.Substring(1, line.Length - 2));
                        ValuesForKey.Add(valuesForKey);
                    }
                    else if (line.Length > 0)
                    {
                        valuesForKey.Add(line);
                    }
                }
            }
            catch { }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }


        public static void SetLanguage(System.Windows.Forms.Control.ControlCollection aComponents)
        {
            try
            {
                string text = null;

                foreach (Control ctrl in aComponents)
                {
                    text = MyLOCALIZATION.ValueFromKeyAndIndex(ctrl.Tag, null);

                    if (text != null)
                    {
                        ctrl.Text = text;
                    }

                    // Controls with children are recursed into. Otherwise a ToolStrip, or a class
                    // derived directly from it, has its items passed to the item overload.
                    if (ctrl.Controls != null && ctrl.Controls.Count > 0)
                    {
                        MyLOCALIZATION.SetLanguage(ctrl.Controls);
                    }
                    else if (ctrl.GetType().BaseType == typeof(ToolStrip) || ctrl.GetType() == typeof(ToolStrip))
                    {
                        ToolStrip ts = ctrl as ToolStrip;

                        MyLOCALIZATION.SetLanguage(ts.Items);
                    }
                }
            }
            catch { }
        }

        public static void SetLanguage(System.Windows.Forms.ToolStripItemCollection aComponents)
        {
            try
            {
                string text = null;

                foreach (ToolStripItem item in aComponents)
                {
                    text = MyLOCALIZATION.ValueFromKeyAndIndex(item.Tag, null);

                    if (text != null)
                    {
                        item.Text = text;
                    }

                    // Only items of exactly type ToolStripMenuItem have their drop-down items
                    // visited.
                    if (item.GetType() == typeof(ToolStripMenuItem))
                    {
                        ToolStripMenuItem mi = item as ToolStripMenuItem;

                        if (mi.DropDownItems.Count > 0)
                        {
                            MyLOCALIZATION.SetLanguage(mi.DropDownItems);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Zobrazi hlasku
        /// </summary>
        /// <param name="aKey">klic hlasky, hodnota ve tvaru text|titulek</param>
        /// <returns>DialogResult</returns>
        public static DialogResult ShowMessage(object aKey, string aTextDefault, IWin32Window aOwner, MessageBoxButtons aButtons, MessageBoxIcon aIcon)
        {
            try
            {
                string text = MyLOCALIZATION.ValueFromKeyAndIndex(aKey, aTextDefault);

                // A null key makes the lookup return null instead of the default, so the default
                // is applied here.
                if (text == null)
                {
                    text = aTextDefault;
                }

                string[] texts = new string[0];

                if (text != null)
                {
                    // A literal backslash-n becomes a real line break. The part before '|' is the
                    // message and the part after it is the caption, so 'Nelze ulozit\nZkuste
                    // znovu|Chyba' shows two lines under caption Chyba. Parts after a second '|'
                    // are ignored.
                    text = text.Replace("\\n", "\n");
                    texts = text.Split(new char[] { '|' });
                }

                string title1 = "";
                string title2 = "";

                if (texts.Length > 0)
                {
                    title1 = texts[0];
                }

                if (texts.Length > 1)
                {
                    title2 = texts[1];
                }

                return MessageBox.Show(aOwner, title1, title2, aButtons, aIcon);
            }
            catch
            {
                return DialogResult.None;
            }
        }
    }
}
