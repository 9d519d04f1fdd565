/*
 * Builds an auto-configuration window with one row of controls per I/O slot and drives the
 * LANNOTRA Document and AutoConfig APIs from it. The constructor subscribes to two static events,
 * creates the per-slot rows, and the Load handler then fills each slot's combo box from the module
 * list. A slot's Configure button builds a CIO record with serial defaults, passes it to
 * Document.LoadModuleINI and then loads that module's DLL in offline mode. Both event handlers
 * rebuild the Configured Data list box from Document.configArr slots 0 to 7. The bottom buttons
 * write, save or load the file "AutoConfig_0.ini".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LANNOTRA;

namespace DCON_Utility
{
	/// <summary>
	/// Form whose event subscriptions, made in the constructor, last until Dispose(true) removes
	/// them.
	/// </summary>
	public class frmAutoConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// InitializeComponent must run before InitUI, because InitUI adds its controls to
        /// tbConfig, which InitializeComponent creates.
        /// </summary>
        public frmAutoConfig()
        {
            // Windows Form 設計工具需要此呼叫。
            InitializeComponent();

            // Both are static events, so these handlers run whenever Document or AutoConfig raise
            // them, until Dispose removes them.
            Document.OfflineConfigEvent += new LANNOTRA.Document.OfflineConfigEventHandler(OnOfflineConfig);
            AutoConfig.AutoConfigEvent += new LANNOTRA.AutoConfig.AutoConfigEventHandler(OnAutoConfigResult);

            // The slot count reported by the platform is only logged; the next assignment replaces
            // it.
            slotCount = Platform.GetSlotCount();
            Console.WriteLine("slotCount = {0}\n" , slotCount);

            // Every per-slot array, the row loop in InitUI and the combo loop in LoadIOList use
            // this value, so changing it changes how many rows exist.
            slotCount = 4;
            InitUI();
        }

        /// <summary>
        /// Length of the five per-slot control arrays, and the upper bound for every loop that
        /// indexes them.
        /// </summary>
        private int slotCount;
        private bool activated = false;
        private ComboBox[] cboConfigIO;
        private Label[] lbSlotIndex;
        private Label[] lbSlotStatus;
        private Button[] btnConfigIO;
        private Label[] lbScanIO;

		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Label lbWDTStatus;

        private TabControl tabAutoConfig;
        private TabPage tbConfig;
        private TabPage tbData;
        private Label label2;
        private Label label1;
        private Label lbConfigIO;
        private TabPage tbResult;
        private TextBox txtConfigResult;
        private ListBox lstConfigData;
        private Button btnSaveConfig;
        private Button btnLoadConfig;
        private Button btnExit;
        private Button btnWriteConfig;

        private void frmAutoConfig_Load(object sender, EventArgs e)
        {
            LoadIOList();
        }

        /// <summary>
        /// Creates slotCount rows on the configuration tab, each at y = 60 + i * 35, so slot 3 sits
        /// at y = 165. Its columns, at x = 15, 125, 170, 380 and 490, hold the module combo, slot
        /// label, status, Configure button and scan label.
        /// </summary>
        private void InitUI()
        {
            int Height = 25;
            int diff = 35;
            cboConfigIO = new ComboBox[slotCount];
            lbSlotIndex = new Label[slotCount];
            lbSlotStatus = new Label[slotCount];
            btnConfigIO = new Button[slotCount];
            lbScanIO = new Label[slotCount];

            for (int i = 0; i < slotCount; i++)		// Config 4 Slot Index
            {
                cboConfigIO[i] = new ComboBox();
                cboConfigIO[i].Width = 90;
                cboConfigIO[i].Height = Height;
                cboConfigIO[i].Name = "IOList" + i.ToString();
                cboConfigIO[i].Location = new Point(15, 60 + i * diff);
                tbConfig.Controls.Add(cboConfigIO[i]);

                lbSlotIndex[i] = new Label();
                lbSlotIndex[i].Width = 40;
                lbSlotIndex[i].Height = Height;
                lbSlotIndex[i].Name = "SlotIndex" + i.ToString();
                lbSlotIndex[i].Text = "Slot:" + i.ToString();
                lbSlotIndex[i].Location = new Point(125, 60 + i * diff);
                tbConfig.Controls.Add(lbSlotIndex[i]);

                lbSlotStatus[i] = new Label();
                lbSlotStatus[i].Width = 200;
                lbSlotStatus[i].Height = Height;
                lbSlotStatus[i].Name = "SlotStatus" + i.ToString();
                lbSlotStatus[i].Text = "OK";
                lbSlotStatus[i].ForeColor = Color.White;
                lbSlotStatus[i].BackColor = Color.DarkGreen;
                lbSlotStatus[i].Location = new Point(170, 60 + i * diff);
                tbConfig.Controls.Add(lbSlotStatus[i]);

                btnConfigIO[i] = new Button();
                btnConfigIO[i].Width = 80;
                btnConfigIO[i].Height = Height;
                // ConfigIOHandler parses the slot index back out of this name, so the "Slot"
                // prefix must stay four characters long.
                btnConfigIO[i].Name = "Slot" + i.ToString();
                btnConfigIO[i].Text = "Configure";
                btnConfigIO[i].ForeColor = Color.Black;
                btnConfigIO[i].BackColor = Color.White;
                btnConfigIO[i].Location = new Point(380, 60 + i * diff);
                btnConfigIO[i].Click += new EventHandler(ConfigIOHandler);
                tbConfig.Controls.Add(btnConfigIO[i]);

                lbScanIO[i] = new Label();
                lbScanIO[i].Width = 80;
                lbScanIO[i].Height = Height;
                lbScanIO[i].BackColor = Color.Aqua;
                lbScanIO[i].Name = "ScanIO" + i.ToString();
                lbScanIO[i].Text = "Empty";
                lbScanIO[i].ForeColor = Color.Black;
                lbScanIO[i].BackColor = Color.White;
                lbScanIO[i].Location = new Point(490, 60 + i * diff);
                tbConfig.Controls.Add(lbScanIO[i]);
            }
        }

        /// <summary>
        /// LoadModuleList fills a 512-entry buffer and reports the count in idCnt. If it returns
        /// false, every combo box stays empty.
        /// </summary>
        private void LoadIOList()
        {
            int idCnt = 0;
            string[] ppDataArray = new string[512];

            Console.WriteLine("LoadIOList\n");
            if (Document.LoadModuleList(ppDataArray, ref idCnt) == true)
            {
                Console.WriteLine("idCnt ={0}\n" , idCnt);
                for (int i = 0; i < slotCount; i++)
                {
                    // "Empty" is always item 0, so module names start at index 1 in every combo
                    // box.
                    cboConfigIO[i].Items.Add("Empty");
                    for (int j = 0; j < idCnt; j++)
                    {
                        cboConfigIO[i].Items.Add(ppDataArray[j]);
                    }
                    // Starts each slot on "Empty".
                    cboConfigIO[i].SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Turns a Configure click into a module configuration for that button's slot.
        /// </summary>
        private void ConfigIOHandler(object sender, System.EventArgs e)
        {
            bool isOffline = true;
            // Strips the four-character "Slot" prefix from the button name, so "Slot2" gives slot
            // 2. That value indexes cboConfigIO and becomes cio.slotLocate.
            Int16 selectSlot = Convert.ToInt16(((Button)sender).Name.Substring(4));
            lbWDTStatus.Text = " You clicked ... ";
            lbWDTStatus.Text += ((Button)sender).Text + "_" + ((Button)sender).Name;

            CIO cio = new CIO();
            // Serial defaults for the record, set before LoadModuleINI gets cio by ref; the log
            // line and LoadIO see these values unless that call changes them.
            cio.slotLocate = selectSlot;
            cio.useProtocol = 0;
            cio.usePort = 0;
            cio.useBaudrate = 10;
            cio.useDataBit = 8;
            cio.useParity = 0;
            cio.useStopBit = 1;
            cio.netAddress = 0x00;
            cio.retry = 1;
            cio.useTimeout = 100;
            cio.module.Firmware = "00.00";

            // Index 0 is the "Empty" entry added in LoadIOList. With no item selected (an empty
            // list, or typed text) the ID is empty, and like "Empty" no screen loads.
            cio.module.ID = Convert.ToString(cboConfigIO[selectSlot].SelectedItem);

            Console.WriteLine("slectid ={0} {1}\n" , cio.module.ID , selectSlot);
            // This call is outside the try block, so an exception here is not caught by the
            // handler below.
            Document.LoadModuleINI(cio.module.ID , ref cio);

            try
            {
                Console.WriteLine("ConfigIOHandler click {0},{1},{2},{3},{4}\n" ,
                        cio.usePort ,
                        cio.useBaudrate ,
                        cio.useDataBit ,
                        cio.useParity ,
                        cio.useStopBit);

                // The DLL path is the application path plus the moduleDLL name from cio plus
                // ".dll", loaded with isOffline true. Any exception from LoadIO or the path build
                // is logged to the console and the click ends.
                LANNOTRA.Utility.LoadIO(Platform.GetAppPath() + "\\" + cio.module.moduleDLL + ".dll", cio, isOffline);
            }
            catch (Exception exception)
            {
                Console.WriteLine("\n*** Error! ***");
                Console.WriteLine("Message: {0}" , exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds the list box from Document.configArr slots 0 to 7. Slots that are null or have
        /// no commands are skipped.
        /// </summary>
        private void OnOfflineConfig()
        {
            lstConfigData.Items.Clear();
            try
            {
                Console.WriteLine("LoadOfflineConfig\n");

                for (int i = 0; i < 8; i++)
                {
                    if (Document.configArr[i] != null && Document.configArr[i].ConfigCmd.Count > 0)
                    {
                        lstConfigData.Items.Add("--------   Slot " + i.ToString() + "   --------");
                        // Each description name is paired with the ConfigDescr entry at the same
                        // index.
                        for (int j = 0; j < Document.configArr[i].ConfigDescrName.Count; j++)
                        {
                            lstConfigData.Items.Add((string)Document.configArr[i].ConfigDescrName[j] + "=" + (string)Document.configArr[i].ConfigDescr[j]);
                        }
                        for (int j = 0; j < Document.configArr[i].ConfigCmd.Count; j++)
                        {
                            // Each command gets a label of "C" plus its index as two hex digits,
                            // so index 10 gives "C0A".
                            lstConfigData.Items.Add("C" + string.Format("{0:X2}", j) + "=" + (string)Document.configArr[i].ConfigCmd[j]);
                        }
                        lstConfigData.Items.Add("--------------------------------");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Step 3" + e.Message);
            }
        }

        private void frmAutoConfig_Activated(object sender, EventArgs e)
        {
            activated = true;
        }

        /// <summary>
        /// Unlike OnOfflineConfig, writes a header with SlotStatus for every non-null slot, even
        /// one without commands.
        /// </summary>
        private void OnAutoConfigResult()
        {
            lstConfigData.Items.Clear();
            try
            {
                Console.WriteLine("LoadOfflineConfig\n");

                for (int i = 0; i < 8; i++)
                {
                    if (Document.configArr[i] != null)
                    {
                        lstConfigData.Items.Add("--------   Slot " + i.ToString() + "Status=" + Document.configArr[i].SlotStatus.ToString() + "   --------");

                        if (Document.configArr[i].ConfigCmd.Count > 0)
                        {
                            for (int j = 0; j < Document.configArr[i].ConfigCmd.Count; j++)
                            {
                                // DebugRec and CmdExecuteStatus are read at the same index as
                                // ConfigCmd, one row per command.
                                lstConfigData.Items.Add(
                                    "C" + string.Format("{0:X2}" , j) + "=" +
                                    (string)Document.configArr[i].ConfigCmd[j] +
                                    "; [" + (string)Document.configArr[i].DebugRec[j] +
                                    "][" + Document.configArr[i].CmdExecuteStatus[j].ToString() + "]");
                            }
                            lstConfigData.Items.Add("--------------------------------");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Step 3" + e.Message);
            }

        }

        /// <summary>
        /// Wired to btnWriteConfig in InitializeComponent. It uses the same file name as the save
        /// and load buttons.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Write AutoConfig\n");
            AutoConfig.DoAutoConfiguration("AutoConfig_0.ini");
        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Save AutoConfig\n");
            Document.SaveSlotAutoConfigCmd("AutoConfig_0.ini");
        }

        private void btnLoadConfig_Click(object sender, EventArgs e)
        {
            Console.WriteLine("Load AutoConfig\n");
            Document.LoadAutoConfigCmd("AutoConfig_0.ini");
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate with the same target and method equals the one added in the
				// constructor, so this removes it. Without this step, the static events would keep
				// a reference to the disposed form and still call its handlers.
				Document.OfflineConfigEvent -= new LANNOTRA.Document.OfflineConfigEventHandler(OnOfflineConfig);
				AutoConfig.AutoConfigEvent -= new LANNOTRA.AutoConfig.AutoConfigEventHandler(OnAutoConfigResult);
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoConfig));
            this.lbWDTStatus = new System.Windows.Forms.Label();
            this.tabAutoConfig = new System.Windows.Forms.TabControl();
            this.tbConfig = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbConfigIO = new System.Windows.Forms.Label();
            this.tbData = new System.Windows.Forms.TabPage();
            this.lstConfigData = new System.Windows.Forms.ListBox();
            this.tbResult = new System.Windows.Forms.TabPage();
            this.txtConfigResult = new System.Windows.Forms.TextBox();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.btnLoadConfig = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnWriteConfig = new System.Windows.Forms.Button();
            this.tabAutoConfig.SuspendLayout();
            this.tbConfig.SuspendLayout();
            this.tbData.SuspendLayout();
            this.tbResult.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbWDTStatus
            // 
            this.lbWDTStatus.Location = new System.Drawing.Point(0, 371);
            this.lbWDTStatus.Name = "lbWDTStatus";
            this.lbWDTStatus.Size = new System.Drawing.Size(165, 26);
            this.lbWDTStatus.Text = "label3";
            // 
            // tabAutoConfig
            // 
            this.tabAutoConfig.Controls.Add(this.tbConfig);
            this.tabAutoConfig.Controls.Add(this.tbData);
            this.tabAutoConfig.Controls.Add(this.tbResult);
            this.tabAutoConfig.Location = new System.Drawing.Point(3, 3);
            this.tabAutoConfig.Name = "tabAutoConfig";
            this.tabAutoConfig.SelectedIndex = 0;
            this.tabAutoConfig.Size = new System.Drawing.Size(594, 329);
            this.tabAutoConfig.TabIndex = 11;
            // 
            // tbConfig
            // 
            this.tbConfig.Controls.Add(this.label2);
            this.tbConfig.Controls.Add(this.label1);
            this.tbConfig.Controls.Add(this.lbConfigIO);
            this.tbConfig.Location = new System.Drawing.Point(4, 25);
            this.tbConfig.Name = "tbConfig";
            this.tbConfig.Size = new System.Drawing.Size(586, 300);
            this.tbConfig.Text = "Auto Configuration";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(172, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(159, 21);
            this.label2.Text = "Slot Configuration Status";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(109, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 21);
            this.label1.Text = "Slot";
            // 
            // lbConfigIO
            // 
            this.lbConfigIO.Location = new System.Drawing.Point(13, 9);
            this.lbConfigIO.Name = "lbConfigIO";
            this.lbConfigIO.Size = new System.Drawing.Size(73, 21);
            this.lbConfigIO.Text = "Config I/O";
            // 
            // tbData
            // 
            this.tbData.Controls.Add(this.lstConfigData);
            this.tbData.Location = new System.Drawing.Point(4, 25);
            this.tbData.Name = "tbData";
            this.tbData.Size = new System.Drawing.Size(586, 300);
            this.tbData.Text = "Configured Data";
            // 
            // lstConfigData
            // 
            this.lstConfigData.Location = new System.Drawing.Point(4, 4);
            this.lstConfigData.Name = "lstConfigData";
            this.lstConfigData.Size = new System.Drawing.Size(581, 290);
            this.lstConfigData.TabIndex = 0;
            // 
            // tbResult
            // 
            this.tbResult.Controls.Add(this.txtConfigResult);
            this.tbResult.Location = new System.Drawing.Point(4, 25);
            this.tbResult.Name = "tbResult";
            this.tbResult.Size = new System.Drawing.Size(586, 300);
            this.tbResult.Text = "Configured Result";
            // 
            // txtConfigResult
            // 
            this.txtConfigResult.Location = new System.Drawing.Point(5, 6);
            this.txtConfigResult.Multiline = true;
            this.txtConfigResult.Name = "txtConfigResult";
            this.txtConfigResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConfigResult.Size = new System.Drawing.Size(576, 296);
            this.txtConfigResult.TabIndex = 1;
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(152, 338);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(133, 24);
            this.btnSaveConfig.TabIndex = 13;
            this.btnSaveConfig.Text = "Save Configuration";
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // btnLoadConfig
            // 
            this.btnLoadConfig.Location = new System.Drawing.Point(291, 338);
            this.btnLoadConfig.Name = "btnLoadConfig";
            this.btnLoadConfig.Size = new System.Drawing.Size(122, 24);
            this.btnLoadConfig.TabIndex = 14;
            this.btnLoadConfig.Text = "Load Configuration";
            this.btnLoadConfig.Click += new System.EventHandler(this.btnLoadConfig_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(429, 338);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(104, 24);
            this.btnExit.TabIndex = 15;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnWriteConfig
            // 
            this.btnWriteConfig.Location = new System.Drawing.Point(7, 338);
            this.btnWriteConfig.Name = "btnWriteConfig";
            this.btnWriteConfig.Size = new System.Drawing.Size(139, 24);
            this.btnWriteConfig.TabIndex = 16;
            this.btnWriteConfig.Text = "Write Configuration";
            this.btnWriteConfig.Click += new System.EventHandler(this.button4_Click);
            // 
            // frmAutoConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(600, 402);
            this.Controls.Add(this.btnWriteConfig);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnLoadConfig);
            this.Controls.Add(this.btnSaveConfig);
            this.Controls.Add(this.tabAutoConfig);
            this.Controls.Add(this.lbWDTStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmAutoConfig";
            this.Text = "frmAutoConfig";
            this.Load += new System.EventHandler(this.frmAutoConfig_Load);
            this.Activated += new System.EventHandler(this.frmAutoConfig_Activated);
            this.tabAutoConfig.ResumeLayout(false);
            this.tbConfig.ResumeLayout(false);
            this.tbData.ResumeLayout(false);
            this.tbResult.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion
	}
}
