/*
 * Builds a fixed-size dialog in code that shows the shared Utility.sOption search settings as text
 * boxes and check boxes, and writes them back only when OK succeeds. The constructor reads every
 * value once, and the controls hold the edits until btnOK_Click runs. That handler parses the two
 * numbers, copies each check state into the same object and saves it through
 * Document.SaveSearchOption. Errors are reported through EventCenter.Raise and leave the dialog
 * open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LANNOTRA;
namespace DCON_Utility
{
    /// <summary>
    /// The COM Port dialog: edits Utility.sOption; OK saves it with Document.SaveSearchOption,
    /// Cancel keeps the old options.
    /// </summary>
    public class ComportOption : System.Windows.Forms.Form
    {
        private TextBox txtPort = new TextBox();
        private TextBox txtTimeout = new TextBox();
        /// <summary>
        /// Sized to every baud rate code, but only codes from 3 up get a check box; the lower
        /// entries stay null, and OK leaves their flags in the options as they are.
        /// </summary>
        private CheckBox[] chkBaudrate = new CheckBox[Var.BaudRateSelection.Length];
        private CheckBox chkNoChecksum = new CheckBox();
        private CheckBox chkChecksum = new CheckBox();
        /// <summary>
        /// Filled in the order N81, N82, Even, Odd; the OK handler reads them back by Option
        /// values, which must match that order.
        /// </summary>
        private CheckBox[] chkFormat = new CheckBox[4];
        private CheckBox chkDCON = new CheckBox();
        private CheckBox chkModbusRTU = new CheckBox();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public ComportOption()
        {
            SearchComportOption o = Utility.sOption;
            Text = "COM Port Search Option";
            ClientSize = new Size(460, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            AddLabel("COM Port", 10, 12);
            Place(txtPort, 100, 10, 50);
            txtPort.Text = o.portNumber.ToString();
            AddLabel("Timeout (ms)", 200, 12);
            Place(txtTimeout, 300, 10, 60);
            txtTimeout.Text = o.useTimeout.ToString();
            AddLabel("Baud Rate", 10, 45);
            // Four boxes per row, 85 pixels apart, with 25 pixels between rows. Code 7 gives i − 3
            // = 4, which lands in column 0 at x 100 and row 1 at y 67.
            for (int i = 3; i < chkBaudrate.Length; i++)
            {
                chkBaudrate[i] = new CheckBox();
                chkBaudrate[i].Text = Var.BaudRateSelection[i].ToString();
                chkBaudrate[i].Checked = o.useBaudrate[i];
                Place(chkBaudrate[i], 100 + (i - 3) % 4 * 85, 42 + (i - 3) / 4 * 25, 80);
            }
            AddLabel("Checksum", 10, 100);
            chkNoChecksum.Text = Var.checksumStr[0];
            chkNoChecksum.Checked = o.useNoChecksum;
            Place(chkNoChecksum, 100, 97, 80);
            chkChecksum.Text = Var.checksumStr[1];
            chkChecksum.Checked = o.useChecksum;
            Place(chkChecksum, 185, 97, 80);
            AddLabel("Format", 10, 130);
            bool[] formats = { o.useN81, o.useN82, o.useEven, o.useOdd };
            for (int i = 0; i < 4; i++)
            {
                chkFormat[i] = new CheckBox();
                chkFormat[i].Text = Var.parityS[i];
                chkFormat[i].Checked = formats[i];
                Place(chkFormat[i], 100 + i * 85, 127, 80);
            }
            AddLabel("Protocol", 10, 160);
            chkDCON.Text = Var.protocolStr[0];
            chkDCON.Checked = o.useDCON;
            Place(chkDCON, 100, 157, 80);
            chkModbusRTU.Text = Var.protocolStr[1];
            chkModbusRTU.Checked = o.useModbusRTU;
            Place(chkModbusRTU, 185, 157, 110);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            Place(btnOK, 260, 250, 80);
            btnCancel.Text = "Cancel";
            // No handler is attached to Cancel; its DialogResult closes the modal dialog, so
            // Utility.sOption stays as it was.
            btnCancel.DialogResult = DialogResult.Cancel;
            Place(btnCancel, 350, 250, 80);
            // Enter runs btnOK_Click and Esc presses Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void AddLabel(string text, int x, int y)
        {
            Label l = new Label();
            l.Text = text;
            Place(l, x, y, 90);
        }

        /// <summary>
        /// Every control goes through here, so position, width and adding to the form happen in one
        /// place; height stays the control's default.
        /// </summary>
        private void Place(Control c, int x, int y, int width)
        {
            c.Location = new Point(x, y);
            c.Width = width;
            Controls.Add(c);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Both numbers are parsed before the shared options are touched. Text that is not
                // a number, or lies outside −32768..32767, throws and leaves the options
                // unchanged.
                short portNumber = Convert.ToInt16(txtPort.Text);
                short timeout = Convert.ToInt16(txtTimeout.Text);
                SearchComportOption o = Utility.sOption;
                o.portNumber = portNumber;
                o.useTimeout = timeout;
                for (int i = 3; i < chkBaudrate.Length; i++)
                {
                    o.useBaudrate[i] = chkBaudrate[i].Checked;
                }
                o.useNoChecksum = chkNoChecksum.Checked;
                o.useChecksum = chkChecksum.Checked;
                o.useN81 = chkFormat[(int)Option.N81].Checked;
                o.useN82 = chkFormat[(int)Option.N82].Checked;
                o.useEven = chkFormat[(int)Option.EVEN].Checked;
                o.useOdd = chkFormat[(int)Option.ODD].Checked;
                o.useDCON = chkDCON.Checked;
                o.useModbusRTU = chkModbusRTU.Checked;
                Document.SaveSearchOption();
                // Set only after saving, so a failure keeps the dialog open for another try.
                DialogResult = DialogResult.OK;
            }
            catch (Exception err)
            {
                EventCenter.Raise(err.Message, "COM Port search option");
            }
        }
    }
}
