// Stand-in for a module's configuration library (outside code that cannot be had). With the port
// open it reads the module's name and firmware and changes its address; offline it adds a
// configuration command for the module's slot to Document.configArr.
using System;
using System.Drawing;
using System.Windows.Forms;
using LANNOTRA;
namespace IOConfigUI
{
    public class ModuleScreen : Form
    {
        private CIO io;
        private CmdDebug p = new CmdDebug("");
        private Label lbInfo = new Label();
        private TextBox txtValue = new TextBox();
        private TextBox txtDescr = new TextBox();
        private Button btnApply = new Button();
        private Button btnClose = new Button();

        public ModuleScreen(CIO io, bool isOffline)
        {
            this.io = io;
            Text = io.module.ID + (isOffline ? " (offline)" : "");
            ClientSize = new Size(360, 150);
            lbInfo.SetBounds(10, 10, 340, 40);
            txtValue.SetBounds(10, 60, 200, 24);
            txtDescr.SetBounds(10, 90, 200, 24);
            btnApply.SetBounds(220, 60, 130, 26);
            btnClose.SetBounds(220, 115, 130, 26);
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            CancelButton = btnClose;
            Controls.AddRange(new Control[] { lbInfo, txtValue, btnApply, btnClose });
            if (isOffline)
            {
                lbInfo.Text = "Slot " + io.slotLocate + ": configuration command and its description";
                btnApply.Text = "Add Command";
                btnApply.Click += new EventHandler(AddCommand);
                Controls.Add(txtDescr);
            }
            else
            {
                lbInfo.Text = "Name: " + Ask("M") + "   Firmware: " + Ask("F");
                txtValue.Text = io.netAddress.ToString("X2");
                btnApply.Text = "Set Address (hex)";
                btnApply.Click += new EventHandler(SetAddress);
            }
        }

        private string Ask(string cmd)
        {
            short readCnt = 0, wT = 0;
            string rec = string.Empty;
            short err = IOAPI.doDCONCmd(io, p, ref readCnt, string.Format("${0:X2}", io.netAddress) + cmd, ref rec, ref wT);
            return err == 0 && rec.Length > 3 ? rec.Substring(3) : Var.ErrorCodeStr[err];
        }

        private void SetAddress(object sender, EventArgs e)
        {
            try
            {
                byte aa = Convert.ToByte(txtValue.Text, 16);
                string config = Ask("2");
                short readCnt = 0, wT = 0;
                string rec = string.Empty;
                string cmd = string.Format("%{0:X2}{1:X2}", io.netAddress, aa) + config.Substring(0, 6);
                short err = IOAPI.doDCONCmd(io, p, ref readCnt, cmd, ref rec, ref wT);
                if (err != 0)
                {
                    throw new Exception(Var.ErrorCodeStr[err]);
                }
                io.netAddress = aa;
                EventCenter.UpdateAddress(aa);
                lbInfo.Text = "Address set to " + aa.ToString("X2");
            }
            catch (Exception err)
            {
                EventCenter.Raise(err.Message, "Set Address");
            }
        }

        private void AddCommand(object sender, EventArgs e)
        {
            ConfigData c = Document.configArr[io.slotLocate];
            if (c == null)
            {
                c = Document.configArr[io.slotLocate] = new ConfigData();
            }
            c.ModuleID = io.module.ID;
            c.ConfigCmd.Add(txtValue.Text);
            c.ConfigDescrName.Add("D" + (c.ConfigCmd.Count - 1).ToString("X2"));
            c.ConfigDescr.Add(txtDescr.Text);
            Document.RaiseOfflineConfig();
            txtValue.Text = txtDescr.Text = "";
        }
    }
}
