/*
 * Lays out a Replace dialog with find and replace text boxes, a Match case box and three public
 * buttons for the owner to wire up; the form runs no search itself. Its Return methods read the
 * controls at call time, so a button handler sees whatever is typed when it asks, and Match case
 * starts unticked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace SmartDeviceProject2
{
    /// <summary>
    /// Replace dialog; Form1 handles its three buttons.
    /// </summary>
    public class ReplaceForm : Form
    {
        public Button Findbtn = new Button();
        public Button Replacebtn = new Button();
        public Button ReplaceAllbtn = new Button();
        private TextBox txtFind = new TextBox();
        private TextBox txtReplace = new TextBox();
        private CheckBox chkMatch = new CheckBox();

        public ReplaceForm()
        {
            Text = "Replace";
            ClientSize = new Size(320, 110);
            txtFind.SetBounds(10, 10, 200, 24);
            txtReplace.SetBounds(10, 40, 200, 24);
            chkMatch.SetBounds(10, 75, 110, 24);
            chkMatch.Text = "Match case";
            Findbtn.SetBounds(220, 10, 90, 26);
            Findbtn.Text = "Find Next";
            Replacebtn.SetBounds(220, 40, 90, 26);
            Replacebtn.Text = "Replace";
            ReplaceAllbtn.SetBounds(220, 70, 90, 26);
            ReplaceAllbtn.Text = "Replace All";
            Controls.AddRange(new Control[] { txtFind, txtReplace, chkMatch, Findbtn, Replacebtn, ReplaceAllbtn });
        }

        public string ReturnSearchString()
        {
            return txtFind.Text;
        }

        public string ReturnReplaceString()
        {
            return txtReplace.Text;
        }

        public bool ReturnMarch()
        {
            return chkMatch.Checked;
        }
    }
}
