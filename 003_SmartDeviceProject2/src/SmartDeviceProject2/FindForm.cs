/*
 * Lays out a Find dialog with a text box, a Match case box and Up/Down radio buttons. The dialog
 * runs no search itself. Findbtn is public so the owner can attach its own Click handler. The
 * Return methods read the controls each time they are called, so they give whatever is entered
 * when the handler asks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace SmartDeviceProject2
{
    /// <summary>
    /// Find dialog: the text, match case and the direction; Form1 handles Findbtn.
    /// </summary>
    public class FindForm : Form
    {
        public Button Findbtn = new Button();
        private TextBox txtFind = new TextBox();
        private CheckBox chkMatch = new CheckBox();
        private RadioButton rbUp = new RadioButton();
        private RadioButton rbDown = new RadioButton();

        public FindForm()
        {
            Text = "Find";
            ClientSize = new Size(320, 100);
            txtFind.SetBounds(10, 10, 200, 24);
            Findbtn.SetBounds(220, 10, 90, 26);
            Findbtn.Text = "Find Next";
            chkMatch.SetBounds(10, 45, 110, 24);
            chkMatch.Text = "Match case";
            rbUp.SetBounds(130, 45, 60, 24);
            rbUp.Text = "Up";
            rbDown.SetBounds(190, 45, 70, 24);
            rbDown.Text = "Down";
            // Down is preselected, so ReturnUpOrDown gives true until the user picks Up.
            rbDown.Checked = true;
            Controls.AddRange(new Control[] { txtFind, Findbtn, chkMatch, rbUp, rbDown });
        }

        public string ReturnSearchString()
        {
            return txtFind.Text;
        }

        public bool ReturnMarch()
        {
            return chkMatch.Checked;
        }

        /// <summary>
        /// true searches down.
        /// </summary>
        public bool ReturnUpOrDown()
        {
            return rbDown.Checked;
        }
    }
}
