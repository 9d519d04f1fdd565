/*
 * Runs a serial terminal: the user types one command, and the form sends it over a chosen COM port
 * and shows the reply. Load fills the selectors from the Var tables and selects the configured
 * port. The port, protocol and address handlers keep the shared io object, the port number and the
 * allowed address range in step. Send copies the selections into io, opens the UART, runs a
 * DCON-style or Modbus exchange, shows the reply in txtRec and closes the port again. Messages
 * raised through EventCenter are listed in lstEvent, and that list can be written to the log.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LANNOTRA;
using System.Threading;
using System.IO.Ports;
namespace DCON_Utility

{
	/// <summary>
	/// Summary description for frmTerminal.
	/// </summary>
	public class frmTerminal : System.Windows.Forms.Form
	{
        /// <summary>
        /// Passed to both command calls; the Modbus path stores the raw command text in it before
        /// sending.
        /// </summary>
        private LANNOTRA.CmdDebug p = new LANNOTRA.CmdDebug("");
        /// <summary>
        /// One instance is shared by every handler and carries the address and serial settings into
        /// each IOAPI call.
        /// </summary>
        private LANNOTRA.CIO io = new LANNOTRA.CIO();
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbRange;
        private System.Windows.Forms.Button btnClrCmd;
        private System.Windows.Forms.Label lbRec;
        private System.Windows.Forms.Label lbCmd;
        private System.Windows.Forms.TextBox txtRec;
        private System.Windows.Forms.ComboBox cboDefault;
        private System.Windows.Forms.TextBox txtAA;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Button btnSendCmd;
        private System.Windows.Forms.ListBox lstCmd;
        private System.Windows.Forms.TextBox txtCmd;
        private System.Windows.Forms.Label lbTimeout;
        private System.Windows.Forms.TextBox txtTimeout;
        private System.Windows.Forms.Label lbParity;
        private System.Windows.Forms.Label lbChecksum;
        private System.Windows.Forms.Label lbBaudrate;
        private System.Windows.Forms.Label lbProtocol;
        private System.Windows.Forms.ComboBox cboChecksum;
        private System.Windows.Forms.ComboBox cboParity;
        private System.Windows.Forms.ComboBox cboProtocol;
        private System.Windows.Forms.ComboBox cboBaudrate;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.Button btnClrRec;
        private System.Windows.Forms.Label lbTimeUnit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboComport;
        private System.Windows.Forms.Label lbTest;
        /// <summary>
        /// Receives the DCON reply text by ref from doDCONCmd.
        /// </summary>
        private string recStr = string.Empty;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// maxAA and miniAA bound the value typed in txtAA. The protocol and port handlers reset
        /// them.
        /// </summary>
        private short maxAA = 255;
        /// <summary>
        /// Port number for uart_Open and uart_Close. It comes from the saved search options at load
        /// and is later parsed from the selected combo text.
        /// </summary>
        private short port = 1;
        private short useTimeout = 200;
        /// <summary>
        /// Byte count filled by ref by the command calls; ModbusByteToStr converts only this many
        /// reply bytes.
        /// </summary>
        private short readCnt;
        private short wT;
        private short miniAA = 0x00;
        /// <summary>
        /// Set by the port handler when the backplane entry is chosen, and switches a DCON send to
        /// slot addressing.
        /// </summary>
        private bool needChangeToSlot = false;
        public frmTerminal()
		{
            InitializeComponent();
            // These handlers are attached to static events, so EventCenter keeps a reference to
            // this form until Dispose removes them.
            LANNOTRA.EventCenter.doConfigEvent += new LANNOTRA.EventCenter.ConfigEventHandler(OnConfigEvent);
            LANNOTRA.EventCenter.ExceptionEvent += new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage);
		}
        //#############################################//
        private void frmTerminal_Load(object sender, System.EventArgs e)
        {
            int selIndex = -1;
            int portIndex = 0;
            string bkPortName = string.Empty;
            // Picks the port name that gets the "[Backplane]" tag. On other platforms it stays
            // empty, so no port is tagged.
            if (Utility.OSPlatform == (int)OSType.PXA270)
            {
                bkPortName = "COM0";
            }
            else if (Utility.OSPlatform == (int)OSType.PXA720)
            {
                bkPortName = "COM1";
            }
            else if (Utility.OSPlatform == (int)OSType.XP)
            {
                bkPortName = "COM1";
            }
            else
            {
                bkPortName = string.Empty;
            }

            LANNOTRA.SearchComportOption searchOp = Utility.sOption;
            // The port is taken from the options before the combo is filled. Selecting an entry
            // below does not change it, because the combo handler ignores changes until the form
            // is activated.
            port = searchOp.portNumber;
            useTimeout = searchOp.useTimeout;
            txtTimeout.Text = useTimeout.ToString();

            for (int i = 0; i <= 2; i++)
            {
                cboProtocol.Items.Add(Var.protocolStr[i]);
            }
            // Starts at 1 to match the designer's "1" in txtAA, so the default command built below
            // addresses 1.
            io.netAddress = 1;

            string portName = "COM" + searchOp.portNumber.ToString();

            string[] comports = SerialPort.GetPortNames();

            foreach (string portString in comports)
            {
                // The non-empty check keeps an empty backplane name from matching an empty port
                // name.
                if (portString != string.Empty && portString == bkPortName) // COM0 is for backplane
                    cboComport.Items.Add(portString + "[Backplane]");
                else
                    cboComport.Items.Add(portString);

                if (portString == portName)
                    selIndex = portIndex;
                
                portIndex++;
            }

            // If the configured port is not among the system ports, it is listed after them and
            // selected, so the box shows the port that sends use.
            if (selIndex == -1)
                cboComport.SelectedIndex = cboComport.Items.Add(portName);
            else
                cboComport.SelectedIndex = selIndex;



            // Lists entries 10 down to 3, so index 0 in the combo is BaudRateSelection[10].
            for (int i = 10; i >= 3; i--)
            {
                cboBaudrate.Items.Add(Var.BaudRateSelection[i].ToString());
            }

            cboChecksum.Items.Add(Var.checksumStr[0]);
            cboChecksum.Items.Add(Var.checksumStr[1]);

            for (int i = 0; i < 4; i++)
            {
                cboParity.Items.Add(Var.parityS[i] + "-" + Var.parityString[i]);
            }
            // Protocol is selected before cboDefault. Its handler sets the 0~255 range, and the
            // default-command handler then builds "$01M" in DCON form from address 1.
            cboProtocol.SelectedIndex = 0;
            cboBaudrate.SelectedIndex = 0;
            cboChecksum.SelectedIndex = 0;
            cboParity.SelectedIndex = 0;
            cboDefault.SelectedIndex = 0;

        }
        //#############################################//
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            MessageBox.Show(exceptionSource, msg);
        }
        private void OnConfigEvent(int grade, string title, string message)
        {
            // Grades 0, 4 and 1 add the same "title==>message" line; any other grade is ignored.
            switch (grade) 
            {
                case 0:
                case 4:
                    lstEvent.Items.Add(title + "==>" + message);
                    break;
                case 1:
                    lstEvent.Items.Add(title + "==>" + message);
                    break;
            }
            // Processes pending window messages so the new entry is drawn even when the event is
            // raised from inside another UI handler.
            Application.DoEvents();

        }
        //#############################################//
        private void btnSendCmd_Click(object sender, System.EventArgs e)
        {
            // An empty command sends nothing and is not added to the history list.
            if (txtCmd.Text == string.Empty)
                return;

            short err = -1;
            // The timeout is read from the text box at each send, in ms, so edits take effect at
            // once. Text that is not a number is reported and nothing is sent.
            try
            {
                io.useTimeout = Convert.ToInt16(txtTimeout.Text);
            }
            catch (Exception e0)
            {
                EventCenter.Raise("Timeout Format Error", e0.Message);
                return;
            }
            // Protocol index 0 maps to code 0, index 1 to code 1, and any other index to code 3.
            io.useProtocol = 0;
            if (cboProtocol.SelectedIndex == 0)
            {
                io.useProtocol = 0;

            }
            else if (cboProtocol.SelectedIndex == 1)
            {
                io.useProtocol = 1;
            }
            else
            {
                io.useProtocol = 3;
            }
            // The checksum combo index is used directly as the checksum code.
            io.useChecksum = (short)cboChecksum.SelectedIndex;
            // The baud rate is parsed back from the displayed item text.
            io.useBaudrate = Convert.ToInt32(cboBaudrate.Items[cboBaudrate.SelectedIndex]);

            // Maps the four format entries to data bits, parity code and stop bits. Only the stop
            // bits (index 1) or the parity code (indexes 2 and 3) differ from index 0.
            if (cboParity.SelectedIndex == 0)
            {
                io.useDataBit = 8;
                io.useParity = 0;
                io.useStopBit = 1;
            }
            else if (cboParity.SelectedIndex == 1)
            {
                io.useDataBit = 8;
                io.useParity = 0;
                io.useStopBit = 2;
            }
            else if (cboParity.SelectedIndex == 2)
            {
                io.useDataBit = 8;
                io.useParity = 2;
                io.useStopBit = 1;
            }
            else if (cboParity.SelectedIndex == 3)
            {
                io.useDataBit = 8;
                io.useParity = 1;
                io.useStopBit = 1;
            }

            // The command enters the history before the port is opened, so it is listed even when
            // the open or the send fails.
            lstCmd.Items.Add(txtCmd.Text);
            // Nothing is sent unless uart_Open returns 0. Otherwise control drops to the close at
            // the end, and txtRec keeps its old text.
            if (IOAPI.uart_Open(port, io.useBaudrate, io.useDataBit,
                io.useParity, io.useStopBit) == 0)                             
            {

                if (cboProtocol.SelectedIndex == 0)
                {
                    try
                    {
                        if (needChangeToSlot)
                        {
                            io.netAddress = 0;
                            // In slot mode the address is 0 and the slot comes from txtAA, parsed
                            // here as hexadecimal.
                            io.slotLocate = Convert.ToByte(txtAA.Text, 16);
                        }
                        else
                        {
                            io.slotLocate = -1;
                            // Reads the address from the command's characters 1 and 2 as hex, e.g.
                            // "$1AM" gives 0x1A = 26. A command shorter than three characters
                            // throws and is reported below.
                            io.netAddress = Convert.ToByte(txtCmd.Text.Substring(1, 2), 16);
                        }
                    }
                    catch (Exception e1)
                    {
                        EventCenter.Raise("Command String Format Error", e1.Message);
                        // The port is closed here because the early return skips the close at the
                        // end of the method.
                        IOAPI.uart_Close(port);
                        return;
                    }
                    // A slotLocate of -1 marks a normal addressed send, so the slot change is
                    // skipped.
                    if (io.slotLocate >= 0)
                    {
                        Platform.ChangeToSlot((byte)io.slotLocate);
                    }

                    // Fills readCnt, recStr and wT by ref and returns an error code.
                    err = IOAPI.doDCONCmd(io, p, ref readCnt, txtCmd.Text, ref recStr, ref wT);

                    // Codes 0 and 12 both show the received text. Any other code indexes
                    // ErrorCodeStr for its message.
                    if (err == 0 || err == 12)
                    {
                        txtRec.Text = recStr;

                    }
                    else
                    {
                        txtRec.Text = LANNOTRA.Var.ErrorCodeStr[err];
                    }
                }
                else //Modbus 
                {
                    byte[] bCmdStr,bRecStr;
                    try 
                    {
                        // Turns the typed hex string into frame bytes. Bad text throws and is
                        // reported, and the port is closed before returning.
                        bCmdStr = Modbus.ModbusStrToByte(txtCmd.Text);
                        p.cmd = txtCmd.Text;
                        
                    }
                    catch (Exception e2) 
                    { 
                        EventCenter.Raise("Command String Format Error", e2.Message);
                        IOAPI.uart_Close(port);
                        return;
                    }
                    // The reply buffer holds 1024 bytes, and only readCnt of them are shown.
                    bRecStr = new byte[1024];

                    // The first frame byte is taken as the address, e.g. "01 46 00" gives 1.
                    io.netAddress = bCmdStr[0];

                    err = IOAPI.doModbusCmd(io, p, (short)bCmdStr.Length, bCmdStr, ref readCnt, bRecStr, ref wT);

                    // Codes 0 and 13 show the converted reply bytes; other codes show their error
                    // text.
                    if (err == 0 || err == 13)
                    {
                        txtRec.Text = Modbus.ModbusByteToStr(bRecStr, readCnt);
                    }
                    else
                    {
                        txtRec.Text = LANNOTRA.Var.ErrorCodeStr[err];
                    }
                }
            }
            // Runs whether or not the open succeeded.
            IOAPI.uart_Close(port);
        }
        //#############################################//
        private void cboDefault_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Builds the chosen preset command for the current address in two-digit hex. Address 1
            // gives "$01M" or "$01F" under DCON and "01 46 00" or "01 46 20" under Modbus.
            switch (cboDefault.SelectedIndex)
            {
                case 0:
                    if (cboProtocol.SelectedIndex == 0)
                    {
                        txtCmd.Text = string.Format("${0:X2}M", io.netAddress);
                    }
                    else
                    {
                        txtCmd.Text = string.Format("{0:X2} 46 00", io.netAddress);
                    }
                    break;
                case 1:
                    if (cboProtocol.SelectedIndex == 0)
                    {
                        txtCmd.Text = string.Format("${0:X2}F", io.netAddress);
                    }
                    else
                    {
                        txtCmd.Text = string.Format("{0:X2} 46 20", io.netAddress);
                    }
                    break;

            }
        }
        //#############################################//
        private void txtCmd_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        //###################################################//
        private void cboDefault_Click(object sender, System.EventArgs e)
        {
            // Same templates on click, so picking the already selected item still rebuilds txtCmd
            // with the current address.
            switch (cboDefault.SelectedIndex)
            {
                case 0:
                    if (cboProtocol.SelectedIndex == 0)
                    {
                         txtCmd.Text = string.Format("${0:X2}M", io.netAddress);
                    }
                    else
                    {
                        txtCmd.Text = string.Format("{0:X2} 46 00", io.netAddress);
                    }
                    break;
                case 1:
                    if (cboProtocol.SelectedIndex == 0)
                    {
                        txtCmd.Text = string.Format("${0:X2}F", io.netAddress);
                    }
                    else
                    {
                        txtCmd.Text = string.Format("{0:X2} 46 20", io.netAddress);
                    }
                    break;
            }
        }
        //##################################################//
        private void btnClrCmd_Click(object sender, System.EventArgs e)
        {
            // Clears only the command history; txtRec and lstEvent are untouched.
            lstCmd.Items.Clear();
        }
        //#################################################//
        private void btnClrRec_Click(object sender, System.EventArgs e)
        {
            // Clears lstEvent, not the txtRec reply box.
            lstEvent.Items.Clear();
        }
        //###############################################//
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each listed line becomes its own log entry tagged "Command_Line_Result". An
                // exception stops the loop, so the remaining lines are not written.
                for (int i = 0; i < lstEvent.Items.Count; i++)
                {
                    Document.TLog("Command_Line_Result", lstEvent.Items[i].ToString());
                }
            }
            catch(Exception ex)
            {
                EventCenter.Raise(ex.Message, "Exception at Command Line Result");
            }
        }
        //#################################################//
        private void txtAA_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Parses the address as decimal and clamps it to miniAA..maxAA. For example, "300"
                // becomes 255 and "abc" or empty becomes 1. Rewriting txtAA.Text runs this handler
                // again with the clamped text, which then passes unchanged.
                io.netAddress = Convert.ToInt16(txtAA.Text);


                if (io.netAddress >= maxAA)
                {
                    io.netAddress = maxAA;
                    txtAA.Text = maxAA.ToString();
                }
                if (io.netAddress <= miniAA)
                {
                    io.netAddress = miniAA;
                    txtAA.Text = miniAA.ToString();
                }
            }
            catch (Exception )
            {
                io.netAddress = 0x01;
                txtAA.Text = "1";
            }
        }
        //#################################################//
        private void cboProtocol_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 0 enables checksum and allows addresses 0~255; other protocols disable it and
            // allow 1~247. The value already in txtAA is not re-clamped here.
            if (cboProtocol.SelectedIndex == 0)
            {
                cboChecksum.Enabled = true;
                lbRange.Text = "0~255";
                maxAA = 255;
                miniAA = 0x00;

            }
            else
            {
                cboChecksum.Enabled = false;
                lbRange.Text="1~247";
                maxAA = 247;
                miniAA = 0x01;

            }
            lbRange.Text = miniAA.ToString() + "~" + maxAA.ToString();
        }

        private void txtCmd_TextChanged(object sender, System.EventArgs e)
        {

        }
        //#####################################################//
        private void ModifyStr(string cmd)
        {
        }
        //########################################################//
        private bool activated;
        //#########################################################//
        private void cboComport_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selections made before the first activation, such as the one in Load, are ignored,
            // so they do not reset the settings.
            if (activated)
            {
                string selectedComport = (string)cboComport.Items[cboComport.SelectedIndex];
                short selectedComnum = -1;
                if(selectedComport.IndexOf("[Backplane]") >= 0)
                {
                    // A tagged entry such as "COM0[Backplane]" yields the single digit "0".
                    // Untagged "COM12" yields 12, and a non-numeric suffix throws.
                    selectedComnum = Convert.ToInt16(selectedComport.Substring(3,1));
                }
                else
                {
                    selectedComnum = Convert.ToInt16(selectedComport.Substring(3));
                }
                port = selectedComnum;
                // Resetting the combos runs the protocol handler, which sets its own range. The
                // branch below runs afterwards, so its maxAA and miniAA are the values that
                // remain.
                cboProtocol.SelectedIndex = 0;
                cboParity.SelectedIndex = 0;
                cboBaudrate.SelectedIndex = 0;
                cboChecksum.SelectedIndex = 0;

                // The backplane setup applies only when OSPlatform is not PC and the tagged port
                // is chosen. Serial settings are then locked.
                if (Utility.OSPlatform > (int)OSType.PC && selectedComport.IndexOf("[Backplane]") >= 0)
                {
                    io.netAddress = 0;
                    lbAddress.Text = "Slot";
                    cboParity.Enabled = false;
                    cboBaudrate.Enabled = false;
                    cboChecksum.Enabled = false;
                    cboProtocol.Enabled = false;
                    // This runs txtAA_TextChanged while miniAA is still the protocol value 0, so
                    // io.netAddress stays 0.
                    txtAA.Text = "0";
                    maxAA = 0x08; // 8 slot
                    miniAA = 0x00;
                    needChangeToSlot = true;
                }
                else
                {
                    // A normal port sets io.netAddress to 1 and re-enables the serial settings;
                    // txtAA's text is not changed here.
                    io.netAddress = 0x01;
                    lbAddress.Text = "Address";
                    cboParity.Enabled = true;
                    cboBaudrate.Enabled = true;
                    cboChecksum.Enabled = true;
                    cboProtocol.Enabled = true;
                    maxAA = 255;
                    miniAA = 0x00;
                    needChangeToSlot = false;
                }
                lbRange.Text = miniAA.ToString() + "~" + maxAA.ToString();
            }
        }
        //#########################################################//
        private void lstCmd_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Copies a history entry back into txtCmd for resending.
            txtCmd.Text = lstCmd.Items[lstCmd.SelectedIndex].ToString();
        }
        //#########################################################//
        private void frmTerminal_Activated(object sender, System.EventArgs e)
        {
            // Enables the COM port handler from the first activation on.
            activated = true;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // A newly built delegate for the same method and target equals the one added in the
            // constructor, so these lines remove those handlers.
            if ( disposing )
            {
                LANNOTRA.EventCenter.doConfigEvent -= new LANNOTRA.EventCenter.ConfigEventHandler(OnConfigEvent);
                LANNOTRA.EventCenter.ExceptionEvent -= new LANNOTRA.EventCenter.ExceptionHandler(OnExceptionMessage);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Base disposal runs for both the disposing and finalizer paths.
            base.Dispose( disposing );
        }
        //#########################################################//
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTerminal));
            this.label1 = new System.Windows.Forms.Label();
            this.lbRange = new System.Windows.Forms.Label();
            this.btnClrCmd = new System.Windows.Forms.Button();
            this.lbRec = new System.Windows.Forms.Label();
            this.lbCmd = new System.Windows.Forms.Label();
            this.txtRec = new System.Windows.Forms.TextBox();
            this.cboDefault = new System.Windows.Forms.ComboBox();
            this.txtAA = new System.Windows.Forms.TextBox();
            this.lbAddress = new System.Windows.Forms.Label();
            this.btnSendCmd = new System.Windows.Forms.Button();
            this.lstCmd = new System.Windows.Forms.ListBox();
            this.txtCmd = new System.Windows.Forms.TextBox();
            this.lbTimeout = new System.Windows.Forms.Label();
            this.txtTimeout = new System.Windows.Forms.TextBox();
            this.lbParity = new System.Windows.Forms.Label();
            this.lbChecksum = new System.Windows.Forms.Label();
            this.lbBaudrate = new System.Windows.Forms.Label();
            this.lbProtocol = new System.Windows.Forms.Label();
            this.cboChecksum = new System.Windows.Forms.ComboBox();
            this.cboParity = new System.Windows.Forms.ComboBox();
            this.cboProtocol = new System.Windows.Forms.ComboBox();
            this.cboBaudrate = new System.Windows.Forms.ComboBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClrRec = new System.Windows.Forms.Button();
            this.lbTimeUnit = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboComport = new System.Windows.Forms.ComboBox();
            this.lbTest = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(22, 380);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 18);
            this.label1.Text = "Quick Select ";
            // 
            // lbRange
            // 
            this.lbRange.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbRange.Location = new System.Drawing.Point(444, 43);
            this.lbRange.Name = "lbRange";
            this.lbRange.Size = new System.Drawing.Size(66, 17);
            this.lbRange.Text = "0~255";
            this.lbRange.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnClrCmd
            // 
            this.btnClrCmd.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnClrCmd.Location = new System.Drawing.Point(3, 402);
            this.btnClrCmd.Name = "btnClrCmd";
            this.btnClrCmd.Size = new System.Drawing.Size(157, 28);
            this.btnClrCmd.TabIndex = 166;
            this.btnClrCmd.Text = "Clear Command List";
            this.btnClrCmd.Click += new System.EventHandler(this.btnClrCmd_Click);
            // 
            // lbRec
            // 
            this.lbRec.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbRec.Location = new System.Drawing.Point(5, 171);
            this.lbRec.Name = "lbRec";
            this.lbRec.Size = new System.Drawing.Size(91, 18);
            this.lbRec.Text = "Response";
            // 
            // lbCmd
            // 
            this.lbCmd.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lbCmd.Location = new System.Drawing.Point(5, 146);
            this.lbCmd.Name = "lbCmd";
            this.lbCmd.Size = new System.Drawing.Size(91, 18);
            this.lbCmd.Text = "Command";
            // 
            // txtRec
            // 
            this.txtRec.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtRec.Location = new System.Drawing.Point(130, 171);
            this.txtRec.Name = "txtRec";
            this.txtRec.Size = new System.Drawing.Size(483, 24);
            this.txtRec.TabIndex = 165;
            // 
            // cboDefault
            // 
            this.cboDefault.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.cboDefault.Items.Add("Read Module Name");
            this.cboDefault.Items.Add("Read Module Firmware");
            this.cboDefault.Location = new System.Drawing.Point(302, 116);
            this.cboDefault.Name = "cboDefault";
            this.cboDefault.Size = new System.Drawing.Size(182, 26);
            this.cboDefault.TabIndex = 164;
            this.cboDefault.SelectedIndexChanged += new System.EventHandler(this.cboDefault_SelectedIndexChanged);
            this.cboDefault.Click += new System.EventHandler(this.cboDefault_Click);
            // 
            // txtAA
            // 
            this.txtAA.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtAA.Location = new System.Drawing.Point(378, 43);
            this.txtAA.Name = "txtAA";
            this.txtAA.Size = new System.Drawing.Size(61, 26);
            this.txtAA.TabIndex = 163;
            this.txtAA.Text = "1";
            this.txtAA.TextChanged += new System.EventHandler(this.txtAA_TextChanged);
            // 
            // lbAddress
            // 
            this.lbAddress.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbAddress.Location = new System.Drawing.Point(303, 43);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(69, 17);
            this.lbAddress.Text = "Address";
            // 
            // btnSendCmd
            // 
            this.btnSendCmd.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.btnSendCmd.Location = new System.Drawing.Point(524, 74);
            this.btnSendCmd.Name = "btnSendCmd";
            this.btnSendCmd.Size = new System.Drawing.Size(80, 68);
            this.btnSendCmd.TabIndex = 162;
            this.btnSendCmd.Text = "Send";
            this.btnSendCmd.Click += new System.EventHandler(this.btnSendCmd_Click);
            // 
            // lstCmd
            // 
            this.lstCmd.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lstCmd.Location = new System.Drawing.Point(3, 198);
            this.lstCmd.Name = "lstCmd";
            this.lstCmd.Size = new System.Drawing.Size(157, 182);
            this.lstCmd.TabIndex = 161;
            this.lstCmd.SelectedIndexChanged += new System.EventHandler(this.lstCmd_SelectedIndexChanged);
            // 
            // txtCmd
            // 
            this.txtCmd.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtCmd.Location = new System.Drawing.Point(130, 146);
            this.txtCmd.Name = "txtCmd";
            this.txtCmd.Size = new System.Drawing.Size(483, 24);
            this.txtCmd.TabIndex = 160;
            this.txtCmd.TextChanged += new System.EventHandler(this.txtCmd_TextChanged);
            // 
            // lbTimeout
            // 
            this.lbTimeout.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbTimeout.Location = new System.Drawing.Point(302, 8);
            this.lbTimeout.Name = "lbTimeout";
            this.lbTimeout.Size = new System.Drawing.Size(70, 18);
            this.lbTimeout.Text = "Timeout";
            // 
            // txtTimeout
            // 
            this.txtTimeout.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtTimeout.Location = new System.Drawing.Point(378, 8);
            this.txtTimeout.Name = "txtTimeout";
            this.txtTimeout.Size = new System.Drawing.Size(60, 26);
            this.txtTimeout.TabIndex = 159;
            this.txtTimeout.Text = "200";
            // 
            // lbParity
            // 
            this.lbParity.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbParity.Location = new System.Drawing.Point(5, 118);
            this.lbParity.Name = "lbParity";
            this.lbParity.Size = new System.Drawing.Size(66, 19);
            this.lbParity.Text = "Format";
            // 
            // lbChecksum
            // 
            this.lbChecksum.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbChecksum.Location = new System.Drawing.Point(5, 90);
            this.lbChecksum.Name = "lbChecksum";
            this.lbChecksum.Size = new System.Drawing.Size(91, 23);
            this.lbChecksum.Text = "Checksum";
            // 
            // lbBaudrate
            // 
            this.lbBaudrate.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbBaudrate.Location = new System.Drawing.Point(5, 62);
            this.lbBaudrate.Name = "lbBaudrate";
            this.lbBaudrate.Size = new System.Drawing.Size(91, 21);
            this.lbBaudrate.Text = "Baud Rate";
            // 
            // lbProtocol
            // 
            this.lbProtocol.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbProtocol.Location = new System.Drawing.Point(6, 35);
            this.lbProtocol.Name = "lbProtocol";
            this.lbProtocol.Size = new System.Drawing.Size(75, 25);
            this.lbProtocol.Text = "Protocol";
            // 
            // cboChecksum
            // 
            this.cboChecksum.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.cboChecksum.Location = new System.Drawing.Point(102, 88);
            this.cboChecksum.Name = "cboChecksum";
            this.cboChecksum.Size = new System.Drawing.Size(185, 26);
            this.cboChecksum.TabIndex = 158;
            // 
            // cboParity
            // 
            this.cboParity.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.cboParity.Location = new System.Drawing.Point(102, 116);
            this.cboParity.Name = "cboParity";
            this.cboParity.Size = new System.Drawing.Size(185, 26);
            this.cboParity.TabIndex = 157;
            // 
            // cboProtocol
            // 
            this.cboProtocol.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.cboProtocol.Location = new System.Drawing.Point(102, 31);
            this.cboProtocol.Name = "cboProtocol";
            this.cboProtocol.Size = new System.Drawing.Size(185, 26);
            this.cboProtocol.TabIndex = 156;
            this.cboProtocol.SelectedIndexChanged += new System.EventHandler(this.cboProtocol_SelectedIndexChanged);
            // 
            // cboBaudrate
            // 
            this.cboBaudrate.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.cboBaudrate.Location = new System.Drawing.Point(102, 60);
            this.cboBaudrate.Name = "cboBaudrate";
            this.cboBaudrate.Size = new System.Drawing.Size(185, 26);
            this.cboBaudrate.TabIndex = 155;
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnSaveEvent.Location = new System.Drawing.Point(350, 404);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(263, 26);
            this.btnSaveEvent.TabIndex = 154;
            this.btnSaveEvent.Text = "Save Received Results To path\\Log\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // lstEvent
            // 
            this.lstEvent.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lstEvent.Location = new System.Drawing.Point(166, 198);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(447, 200);
            this.lstEvent.TabIndex = 153;
            // 
            // btnClrRec
            // 
            this.btnClrRec.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.btnClrRec.Location = new System.Drawing.Point(166, 402);
            this.btnClrRec.Name = "btnClrRec";
            this.btnClrRec.Size = new System.Drawing.Size(178, 28);
            this.btnClrRec.TabIndex = 152;
            this.btnClrRec.Text = "Clear Received Result";
            this.btnClrRec.Click += new System.EventHandler(this.btnClrRec_Click);
            // 
            // lbTimeUnit
            // 
            this.lbTimeUnit.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbTimeUnit.Location = new System.Drawing.Point(444, 10);
            this.lbTimeUnit.Name = "lbTimeUnit";
            this.lbTimeUnit.Size = new System.Drawing.Size(29, 17);
            this.lbTimeUnit.Text = "ms";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(5, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 21);
            this.label2.Text = "COM Port";
            // 
            // cboComport
            // 
            this.cboComport.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.cboComport.Location = new System.Drawing.Point(102, 2);
            this.cboComport.Name = "cboComport";
            this.cboComport.Size = new System.Drawing.Size(185, 26);
            this.cboComport.TabIndex = 178;
            this.cboComport.SelectedIndexChanged += new System.EventHandler(this.cboComport_SelectedIndexChanged);
            // 
            // lbTest
            // 
            this.lbTest.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbTest.Location = new System.Drawing.Point(334, 90);
            this.lbTest.Name = "lbTest";
            this.lbTest.Size = new System.Drawing.Size(96, 22);
            this.lbTest.Text = "Module Test";
            // 
            // frmTerminal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(616, 433);
            this.Controls.Add(this.lbTest);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboComport);
            this.Controls.Add(this.lbTimeUnit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbRange);
            this.Controls.Add(this.btnClrCmd);
            this.Controls.Add(this.lbRec);
            this.Controls.Add(this.lbCmd);
            this.Controls.Add(this.txtRec);
            this.Controls.Add(this.cboDefault);
            this.Controls.Add(this.txtAA);
            this.Controls.Add(this.lbAddress);
            this.Controls.Add(this.btnSendCmd);
            this.Controls.Add(this.lstCmd);
            this.Controls.Add(this.txtCmd);
            this.Controls.Add(this.lbTimeout);
            this.Controls.Add(this.txtTimeout);
            this.Controls.Add(this.lbParity);
            this.Controls.Add(this.lbChecksum);
            this.Controls.Add(this.lbBaudrate);
            this.Controls.Add(this.lbProtocol);
            this.Controls.Add(this.cboChecksum);
            this.Controls.Add(this.cboParity);
            this.Controls.Add(this.cboProtocol);
            this.Controls.Add(this.cboBaudrate);
            this.Controls.Add(this.btnSaveEvent);
            this.Controls.Add(this.lstEvent);
            this.Controls.Add(this.btnClrRec);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTerminal";
            this.Text = "frmTerminal";
            this.Load += new System.EventHandler(this.frmTerminal_Load);
            this.Activated += new System.EventHandler(this.frmTerminal_Activated);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
