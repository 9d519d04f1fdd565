/*
 * Builds a font dialog from the installed font families, a fixed list of sizes and five mutually
 * exclusive styles. SetFont, SetSize and SetStyle preset the selections, and OKbtn is public for
 * the owner to handle. The Return methods read the combo boxes again and turn the chosen style
 * into LOGFONT values: a weight of 700 or 400, and 0/1 flags for italic, underline and strikeout,
 * of which at most one is 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace SmartDeviceProject2
{
    /// <summary>
    /// Font dialog: a face from font, a size and one style; Form1 handles OKbtn.
    /// </summary>
    public class TextFont : Form
    {
        public Button OKbtn = new Button();
        /// <summary>
        /// Face names in FontFamily.Families order; cboFont holds the same list, so a combo index
        /// is also an index into this array.
        /// </summary>
        public string[] font;
        private ComboBox cboFont = new ComboBox();
        private ComboBox cboSize = new ComboBox();
        private ComboBox cboStyle = new ComboBox();
        private static readonly string[] styles = { "Regular", "Bold", "Italic", "Underline", "Strikeout" };

        public TextFont()
        {
            Text = "Font";
            ClientSize = new Size(330, 80);
            FontFamily[] families = FontFamily.Families;
            font = new string[families.Length];
            for (int i = 0; i < families.Length; i++)
            {
                font[i] = families[i].Name;
            }
            // DropDownList blocks typed entries, so every selection is one of the listed items.
            cboFont.DropDownStyle = cboSize.DropDownStyle = cboStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFont.Items.AddRange(font);
            foreach (int size in new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 })
            {
                cboSize.Items.Add(size.ToString());
            }
            cboStyle.Items.AddRange(styles);
            cboFont.SetBounds(10, 10, 150, 24);
            cboSize.SetBounds(170, 10, 50, 24);
            cboStyle.SetBounds(230, 10, 90, 24);
            OKbtn.SetBounds(230, 45, 90, 26);
            OKbtn.Text = "OK";
            Controls.AddRange(new Control[] { cboFont, cboSize, cboStyle, OKbtn });
            // With no installed families the font combo is left with no selection (-1).
            cboFont.SelectedIndex = font.Length > 0 ? 0 : -1;
            // Index 2 of the size list preselects 10 points.
            cboSize.SelectedIndex = 2;
            cboStyle.SelectedIndex = 0;
        }

        public void SetFont(string name)
        {
            // Array.IndexOf matches exactly and case-sensitively; an unknown name leaves the
            // current face selected.
            int i = Array.IndexOf(font, name);
            if (i >= 0) cboFont.SelectedIndex = i;
        }

        /// <summary>
        /// text is a point size such as "9.75"; it is rounded to a whole size.
        /// </summary>
        public void SetSize(string text)
        {
            string size = ((int)Math.Round(Convert.ToDouble(text))).ToString();
            // A size missing from the list, such as "13", is appended so it can be selected;
            // SelectedItem then finds the equal string.
            if (!cboSize.Items.Contains(size)) cboSize.Items.Add(size);
            cboSize.SelectedItem = size;
        }

        public void SetStyle(string text)
        {
            int i = Array.IndexOf(styles, text);
            // An unknown style name falls back to Regular.
            cboStyle.SelectedIndex = i >= 0 ? i : 0;
        }

        public int ReturnSize()
        {
            // The items are strings, so the selected text is parsed; every item, including any
            // added by SetSize, is a whole number.
            return Convert.ToInt32(cboSize.SelectedItem);
        }

        /// <summary>
        /// Index of the chosen face in font.
        /// </summary>
        public int ReturnFont()
        {
            return cboFont.SelectedIndex;
        }

        public string ReturnFontName()
        {
            return font[cboFont.SelectedIndex];
        }

        public string ReturnStyle()
        {
            return styles[cboStyle.SelectedIndex];
        }

        public int ReturnItalic()
        {
            // Only one style can be chosen, so at most one of ReturnItalic, ReturnStrikeOut and
            // ReturnUnderline returns 1, and Bold sets none of them.
            return ReturnStyle() == "Italic" ? 1 : 0;
        }

        public int ReturnStrikeOut()
        {
            return ReturnStyle() == "Strikeout" ? 1 : 0;
        }

        public int ReturnUnderline()
        {
            return ReturnStyle() == "Underline" ? 1 : 0;
        }

        /// <summary>
        /// LOGFONT weight: 700 bold, 400 normal.
        /// </summary>
        public int ReturnWeight()
        {
            return ReturnStyle() == "Bold" ? 700 : 400;
        }
    }
}
