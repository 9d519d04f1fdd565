/*
 * Main window of a utility that finds I/O modules on a serial port or a backplane, lists them, and
 * opens a module's own configuration UI. The constructor initialises Utility, fills the address
 * range boxes and subscribes to EventCenter events. The toolbar starts a search, which writes the
 * range into Utility.sOption and saves it. Progress and found-module events arrive through those
 * subscriptions. Each found module becomes a list row and is appended to IOList, so row i and
 * IOList[i] describe the same module. Selecting or activating a row reopens the UART with that
 * module's own settings and loads the module's DLL.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using LANNOTRA;
namespace DCON_Utility
{
	/// <summary>
	/// A fixed-size dialog window with no maximize or minimize box; closing it stops any search in
	/// progress.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.ColumnHeader clmModule;
        private System.Windows.Forms.ColumnHeader clmAddress;
        private System.Windows.Forms.ColumnHeader clmBaudrate;
        private System.Windows.Forms.ColumnHeader clmChecksum;
        private System.Windows.Forms.ColumnHeader clmFormat;
        private System.Windows.Forms.ColumnHeader clmStatus;
        private System.Windows.Forms.ColumnHeader clmDescr;
        private System.Windows.Forms.ListView lstV;
        private System.Windows.Forms.ToolBar searchBar;
        private System.Windows.Forms.ToolBarButton tlComport;
        private System.Windows.Forms.ToolBarButton tlStartSearch;
        private System.Windows.Forms.ToolBarButton tlStopSearch;
        private System.Windows.Forms.ToolBarButton tlTool;
        private System.Windows.Forms.ToolBarButton tlAbout;
        private System.Windows.Forms.ProgressBar pBar;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.Label lbEnd;
        private System.Windows.Forms.TextBox txtStart;
        private System.Windows.Forms.Label lbStart;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.StatusBar statusBar;
        
        /// <summary>
        /// COM port opened by the last search (or recorded by ShowSearchOption); StopSearch, both
        /// list handlers and form closing pass it to Utility.CloseCom.
        /// </summary>
        private short port;
        /// <summary>
        /// Holds one CIO per list row, in row order, so handlers can index it with ListView
        /// indices. Both collections are cleared together in StartSearch, and OnSearchEvent adds
        /// the row before the list entry.
        /// </summary>
        private ArrayList IOList  = new ArrayList();
        /// <summary>
        /// Row index last chosen in lstV_SelectedIndexChanged; OnUpdateAddress writes the new
        /// address into the CIO and row at this index, so it must refer to an existing entry.
        /// </summary>
        private static int configIndex = 0;
        /// <summary>
        /// Window title, built in the constructor and applied in frmMain_Load.
        /// </summary>
        private static string VerStr = string.Empty;
        /// <summary>
        /// Gates OnExceptionMessage: it is false until the first Activated event and while the
        /// terminal dialog is open, so reports in those periods show no message box.
        /// </summary>
        private bool activated;
        /// <summary>
        /// Cursor captured when the form is built; it is restored after a module load finishes or
        /// fails.
        /// </summary>
        private System.Windows.Forms.Cursor current = Cursor.Current ;

        public frmMain()
        {
            // The assembly version becomes part of the title, together with the platform name.
            Assembly a = Assembly.GetExecutingAssembly();
            AssemblyName an = a.GetName();
            string SWver = an.Version.ToString();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Utility.Init runs before sOption is read, so the range boxes show the stored start
            // and end addresses.
            Utility.Init();
            txtStart.Text = Utility.sOption.startAddress.ToString();
            txtEnd.Text = Utility.sOption.endAddress.ToString();

            // The platform name is looked up in Var.platformString using the value from
            // Platform.GetPlatForm().
            VerStr = "DCON Utility " + Var.platformString[Platform.GetPlatForm()] + " Version " + SWver;

            // These handlers run whenever EventCenter raises the events, and they update controls
            // of this form directly.
            EventCenter.SearchingEvent += new EventCenter.SearchingProgressHandler(OnSearchChagneEvent);
            EventCenter.FindIOEvent += new EventCenter.IOFoundEventHandler(OnSearchEvent);
            EventCenter.updateAddressEvent += new EventCenter.ChangeAddressHandler(OnUpdateAddress);
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.FormActivatedEvent += new EventCenter.FormActivatedHandler(OnFormActivated);

		}

        /// <summary>
        /// Releases designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MessageBox.Show takes text then caption, so exceptionSource becomes the body and msg the
        /// caption.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }

        /// <summary>
        /// Reruns the activation logic (range reload and activated flag), then restores the saved
        /// cursor and clears the "Wait for loading" status text left by the list handlers.
        /// </summary>
        private void OnFormActivated(string id)
        {
            frmMain_Activated(this, EventArgs.Empty);
            Cursor.Current = current;
            statusBar.Text = "";
            Application.DoEvents();
        }

        /// <summary>
        /// Only the Address column text is rewritten, in plain decimal, while OnSearchEvent writes
        /// that column as "decimal[hexh]".
        /// </summary>
        private void OnUpdateAddress(byte aa)
        {
            CIO io = (CIO)IOList[configIndex];
            io.netAddress = aa;
            lstV.Items[configIndex].SubItems[1].Text = aa.ToString();
        }

        /// <summary>
        /// Picks the format label from the first set flag, in the order N81, N82, Even, Odd; if
        /// none is set, index 0 is used. ProgressBar.Value must stay between 0 and Maximum, so the
        /// scaling below needs slot values 0 to 7 and addresses no higher than endAddress.
        /// </summary>
        private void OnSearchChagneEvent(CIO io)
        {
            int idx = 0;
            if (Utility.sOption.useN81)
            {
                idx = (int)Option.N81;
            }
            else if (Utility.sOption.useN82)
            {
                idx = (int)Option.N82;
            }
            else if (Utility.sOption.useEven)
            {
                idx = (int)Option.EVEN;
            }
            else if (Utility.sOption.useOdd)
            {
                idx = (int)Option.ODD;
            }
            string s = "COM:" + Utility.sOption.portNumber.ToString() + "[" + Var.parityS[idx] + "]";
            if (io.slotLocate >= 0)
            {
                // A slot search scales to 8 steps: slot 3 gives value 4 of 8, and the text gains "
                // || Slot:3[03h]".
                pBar.Maximum = 8;
                s += " || Slot:" + io.slotLocate.ToString() + string.Format("[{0:X2}h]", io.slotLocate);
                pBar.Value = io.slotLocate + 1;
            }
            else
            {
                // An address search scales to endAddress + 1 steps: with end 255 and address 10,
                // the bar shows 11 of 256 and the text gains " || Address:10[0Ah]".
                pBar.Maximum = Utility.sOption.endAddress + 1;
                pBar.Value = io.netAddress + 1;
                s += " || Address:" + io.netAddress.ToString() + string.Format("[{0:X2}h]", io.netAddress);
            }
            s += " || Baud Rate:" + Var.BaudRateSelection[io.useBaudrate].ToString();
            s += " || Checksum:" + Var.checksumStr[io.useChecksum];
            statusBar.Text = s;
            // Pumps pending window messages so the status bar and progress bar repaint between
            // search steps.
            Application.DoEvents();
        }

        /// <summary>
        /// Builds a row whose subitems follow the column order ID, Address, Baud Rate, Checksum,
        /// Format, Status, Description. The new row's index is the item count taken before the add.
        /// </summary>
        private void OnSearchEvent(CIO io)
        {
            int index = lstV.Items.Count;
            ListViewItem item = new ListViewItem();
            item.Text = io.module.ID;
            lstV.Items.Add(item);

            ListViewItem.ListViewSubItem subitem = new ListViewItem.ListViewSubItem();
            // Backplane modules show their slot, as in "Slot2". Serial modules show the address in
            // decimal and hex: address 18 gives "18[12h]".
            if (io.slotLocate != -1)
            {
                subitem.Text = string.Format("Slot{0}", io.slotLocate);
            }
            else
            {
                subitem.Text = string.Format("{0}[{1:X}h]", io.netAddress, io.netAddress);
            }
            lstV.Items[index].SubItems.Add(subitem);

            subitem = new ListViewItem.ListViewSubItem();
            subitem.Text = Var.BaudRateSelection[io.useBaudrate].ToString() ;
            lstV.Items[index].SubItems.Add(subitem);

            subitem = new ListViewItem.ListViewSubItem();
            subitem.Text = Var.checksumStr[io.useChecksum];
            lstV.Items[index].SubItems.Add(subitem);

            subitem = new ListViewItem.ListViewSubItem();
            // No parity with one stop bit maps to N81, and no parity with any other stop bit maps
            // to N82. A parity other than None, Odd or Even adds no Format subitem, so the
            // remaining values move one column left.
            if (io.useParity == (byte)Parity.None)
            {
                if (io.useStopBit == (byte)StopBits.One)
                {
                    subitem.Text = Var.parityS[(int)Option.N81];
                    lstV.Items[index].SubItems.Add(subitem);
                }
                else
                {
                    subitem.Text = Var.parityS[(int)Option.N82];
                    lstV.Items[index].SubItems.Add(subitem);
                }
            }
            else if (io.useParity == (byte)Parity.Odd)
            {
                subitem.Text = Var.parityS[(int)Option.ODD];
                lstV.Items[index].SubItems.Add(subitem);
            }
            else if (io.useParity == (byte)Parity.Even)
            {
                subitem.Text = Var.parityS[(int)Option.EVEN];
                lstV.Items[index].SubItems.Add(subitem);
            }

            // The Status column is left blank when a row is created.
            subitem = new ListViewItem.ListViewSubItem();
            subitem.Text = "" ;
            lstV.Items[index].SubItems.Add(subitem);

            subitem = new ListViewItem.ListViewSubItem();
            subitem.Text = "[" + Var.protocolStr[io.useProtocol] + "]" + io.module.ioDescr;
            lstV.Items[index].SubItems.Add(subitem);

            // The CIO is appended after its row, keeping IOList aligned with the list rows.
            IOList.Add(io);
            Application.DoEvents();
        }

        /// <summary>
        /// Shows the COM search option dialog modally and disposes it. Failures go to EventCenter
        /// instead of propagating to the toolbar handler.
        /// </summary>
        private void showCOMOption()
        {
            try
            {
                ComportOption option = new ComportOption();
                option.ShowDialog();
                option.Dispose();
            }
            catch (Exception err)
            {
                EventCenter.Raise(err.Message, "Open Comport search option form exception");
            }
        }

        /// <summary>
        /// activated is cleared while the terminal dialog is modal so that exceptions raised
        /// meanwhile show no message box here; it is set again when the dialog closes.
        /// </summary>
        private void showTool()
        {
            activated = false;
            frmTerminal tool = new frmTerminal();
            tool.ShowDialog();
            tool.Dispose();
            activated = true;
        }

        /// <summary>
        /// Collects the version strings of the four helper libraries into one message box.
        /// </summary>
        private void showAbout()
        {
            string message = string.Empty;
            message += ("PlatForm.dll Version :\t" + Platform.GetVersion() + "\n");
            message += ("IOModule.dll Version :\t" + IOModule.GetVersion() + "\n");
            message += ("CommIO.dll Version :\t" + IOAPI.GetVersion() + "\n");
            message += ("Utility.dll Version :\t" + Utility.GetVersion());
            MessageBox.Show(message, "Related DLL Version");
        }

        /// <summary>
        /// The buttons are identified by ImageIndex: 0 COM Port, 1 Start, 2 Stop, 3 Tools and 4
        /// Help, as set in InitializeComponent. Every click first stops the search, which resets
        /// the bar and closes the port, so no action begins with the search port still open.
        /// </summary>
        private void searchBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            StopSearch();
            switch (e.Button.ImageIndex)
            {
                case 0:
                    showCOMOption();
                    break;
                case 1:
                    try
                    {
                        StartSearch();
                    }
                    catch (Exception err)
                    {
                        EventCenter.Raise(err.Message, "Start search");
                    }
                    break;
                case 2:
                    StopSearch();
                    break;
                case 3:
                    showTool();
                    break;
                case 4:
                    showAbout();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets the progress bar and closes the port recorded by the last search.
        /// </summary>
        private void StopSearch()
        {
            pBar.Value = 0;
            Utility.CloseCom(port);
        }

        /// <summary>
        /// The port number that means "backplane" depends on the platform: 0 on PXA270, and 1 on
        /// PXA720 and XP. For that port the range boxes are ignored and no COM port is opened. Any
        /// other port saves the typed range, records the port, clears old results so new rows start
        /// at index 0, then opens the port and searches it.
        /// </summary>
        private void StartSearch()
        {
            if (Utility.OSPlatform == (int)OSType.PXA270)
            {
                if (Utility.sOption.portNumber == 0)
                {
                    IOList.Clear();
                    ClearLstV();
                    Utility.SearchBackPlane();
                }
                else
                {
                    // Convert.ToInt16 throws on empty or non-numeric text and on values outside
                    // the short range; the toolbar handler reports it and no search starts.
                    Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                    Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                    Document.SaveSearchOption();
                    port = Utility.sOption.portNumber;
                    IOList.Clear();
                    ClearLstV();
                    Utility.OpenCom(port);
                    Utility.SearchComport();
                }
            }
            else if (Utility.OSPlatform == (int)OSType.PXA720)
            {
                if (Utility.sOption.portNumber == 1)
                {
                    IOList.Clear();
                    ClearLstV();
                    Utility.SearchBackPlane();
                }
                else
                {
                    Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                    Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                    Document.SaveSearchOption();
                    port = Utility.sOption.portNumber;
                    IOList.Clear();
                    ClearLstV();
                    Utility.OpenCom(port);
                    Utility.SearchComport();
                }
            }
            else if(Utility.OSPlatform == (int)OSType.XP )
            {
                if (Utility.sOption.portNumber == 1)
                {
                    IOList.Clear();
                    ClearLstV();
                    Utility.SearchBackPlane();
                }
                else
                {
                    Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                    Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                    Document.SaveSearchOption();
                    port = Utility.sOption.portNumber;
                    IOList.Clear();
                    ClearLstV();
                    Utility.OpenCom(port);
                    Utility.SearchComport();
                }
            }
            else
            {
                Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                Document.SaveSearchOption();
                port = Utility.sOption.portNumber;
                IOList.Clear();
                ClearLstV();
                Utility.OpenCom(port);
                Utility.SearchComport();
            }
        }

        private void ClearLstV()
        {
            lstV.Items.Clear();
        }

        /// <summary>
        /// Closes the search port and records the row in configIndex before the bounds check. It
        /// then opens the UART with the module's own port, baud, data bits, parity and stop bits,
        /// switches to the module's slot for backplane modules and loads the module UI. The wait
        /// cursor is not restored on success; OnFormActivated restores it when the form is
        /// activated again.
        /// </summary>
        private void lstV_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListView l = (ListView)sender;
            ListView.SelectedIndexCollection c = l.SelectedIndices;

            if (c.Count != 0)
            {
                pBar.Value = 0;
                Utility.CloseCom(port);
                int index = c[0];
                configIndex = index;
                if (index >= 0 && index < IOList.Count)
                {
                    CIO myIO = (CIO)IOList[index];
                    statusBar.Text = "Wait for loading " + myIO.module.ID + " ....";
                    Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    Cursor.Show();
                    Application.DoEvents();
                    try
                    {
                        IOAPI.uart_Open(myIO.usePort, Var.BaudRateSelection[myIO.useBaudrate], myIO.useDataBit, myIO.useParity, myIO.useStopBit);
                        if (myIO.slotLocate >= 0)
                        {
                            Platform.ChangeToSlot((byte)myIO.slotLocate);
                        }
                        // The module library path is the application folder, a backslash, the
                        // module's moduleDLL name and ".dll".
                        Utility.LoadIO(Platform.GetAppPath() + "\\" + myIO.module.moduleDLL + ".dll", myIO, false);
                        IOAPI.uart_Close(myIO.usePort);
                    }
                    catch (Exception err)
                    {
                        Cursor.Current = current ;
                        // The port is closed on failure as well, so a failed load does not leave
                        // the module's UART open.
                        Utility.CloseCom(myIO.usePort);
                        EventCenter.Raise(err.Message, "Load " + myIO.module.ID + " UI Failed ");
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same load as lstV_SelectedIndexChanged but leaves configIndex unchanged, so
        /// OnUpdateAddress still targets the row recorded by the last selection change.
        /// </summary>
        private void lstV_ItemActivate(object sender, System.EventArgs e)
        {
            ListView l = (ListView)sender;
            ListView.SelectedIndexCollection c = l.SelectedIndices;
            if (c.Count != 0)
            {
                Utility.CloseCom(port);
                pBar.Value = 0;
                int index = c[0];
                if (index >= 0 && index < IOList.Count)
                {
                    CIO myIO = (CIO)IOList[index];
                    try
                    {
                        statusBar.Text = "Wait for loading " + myIO.module.ID + " ....";
                        Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        Cursor.Show();
                        Application.DoEvents();
                        IOAPI.uart_Open(myIO.usePort, Var.BaudRateSelection[myIO.useBaudrate], myIO.useDataBit, myIO.useParity, myIO.useStopBit);
                        if (myIO.slotLocate >= 0)
                        {
                            Platform.ChangeToSlot((byte)myIO.slotLocate);
                        }
                        Utility.LoadIO(Platform.GetAppPath() + "\\" + myIO.module.moduleDLL + ".dll", myIO, false);
                        IOAPI.uart_Close(myIO.usePort);
                    }
                    catch (Exception err)
                    {
                        Cursor.Current = current;
                        Utility.CloseCom(myIO.usePort);
                        EventCenter.Raise(err.Message, "Load " + myIO.module.ID + " UI Failed ");
                    }
                }
            }



        }


        /// <summary>
        /// Applies the title and the range handling of ShowSearchOption. A failure here is raised
        /// while activated is still false, so OnExceptionMessage shows no box for it.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.Text = VerStr;
                ShowSearchOption();
                pBar.Value = 0;
            }
            catch (Exception err)
            {
                EventCenter.Raise(err.Message, "Utility load search options");
            }

        }

        /// <summary>
        /// On the backplane port the boxes are set to 0 and 8 and nothing is saved. On any other
        /// port, the typed range is parsed, written to sOption and saved. This runs on Load and on
        /// every Activated event, so the range is stored each time the form regains focus.
        /// </summary>
        private void ShowSearchOption()
        {
            if (Utility.OSPlatform == (int)OSType.PXA270)
            {
                if (Utility.sOption.portNumber == 0)
                {
                    txtStart.Text = "0";
                    txtEnd.Text = "8";                    
                }
                else
                {
                    Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                    Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                    Document.SaveSearchOption();
                    port = Utility.sOption.portNumber;
                }
            }
            else if (Utility.OSPlatform == (int)OSType.PXA720)
            {
                if (Utility.sOption.portNumber == 1)
                {
                    txtStart.Text = "0";
                    txtEnd.Text = "8";
                }
                else
                {
                    Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                    Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                    Document.SaveSearchOption();
                    port = Utility.sOption.portNumber;
                }
            }
            else if (Utility.OSPlatform == (int)OSType.XP)
            {
                if (Utility.sOption.portNumber == 1)
                {
                    txtStart.Text = "0";
                    txtEnd.Text = "8";
                }
                else
                {
                    Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                    Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                    Document.SaveSearchOption();
                    port = Utility.sOption.portNumber;
                }
            }
            else
            {
                Utility.sOption.startAddress = Convert.ToInt16(txtStart.Text);
                Utility.sOption.endAddress = Convert.ToInt16(txtEnd.Text);
                Document.SaveSearchOption();
                port = Utility.sOption.portNumber;
            }
        }

        /// <summary>
        /// Failures from ShowSearchOption are ignored here, and activated becomes true either way,
        /// which re-enables exception message boxes.
        /// </summary>
        private void frmMain_Activated(object sender, System.EventArgs e)
        {
            try
            {
                ShowSearchOption();
            }
            catch (Exception)
            {
                // A range that is not a number is not saved here; Start Search reports it.
            }
            activated = true;
        }

        private void menuAbout_Click(object sender, System.EventArgs e)
        {
        }

        #region "Windows Form Designer generated code"
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.imgList = new System.Windows.Forms.ImageList();
            this.lstV = new System.Windows.Forms.ListView();
            this.clmModule = new System.Windows.Forms.ColumnHeader();
            this.clmAddress = new System.Windows.Forms.ColumnHeader();
            this.clmBaudrate = new System.Windows.Forms.ColumnHeader();
            this.clmChecksum = new System.Windows.Forms.ColumnHeader();
            this.clmFormat = new System.Windows.Forms.ColumnHeader();
            this.clmStatus = new System.Windows.Forms.ColumnHeader();
            this.clmDescr = new System.Windows.Forms.ColumnHeader();
            this.searchBar = new System.Windows.Forms.ToolBar();
            this.tlStartSearch = new System.Windows.Forms.ToolBarButton();
            this.tlStopSearch = new System.Windows.Forms.ToolBarButton();
            this.pBar = new System.Windows.Forms.ProgressBar();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.lbEnd = new System.Windows.Forms.Label();
            this.txtStart = new System.Windows.Forms.TextBox();
            this.lbStart = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.tlComport = new System.Windows.Forms.ToolBarButton();
            this.tlTool = new System.Windows.Forms.ToolBarButton();
            this.tlAbout = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // imgList
            // 
            this.imgList.ImageSize = new System.Drawing.Size(48, 48);
            this.imgList.Images.Clear();
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
            this.imgList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
            // 
            // lstV
            // 
            this.lstV.Columns.Add(this.clmModule);
            this.lstV.Columns.Add(this.clmAddress);
            this.lstV.Columns.Add(this.clmBaudrate);
            this.lstV.Columns.Add(this.clmChecksum);
            this.lstV.Columns.Add(this.clmFormat);
            this.lstV.Columns.Add(this.clmStatus);
            this.lstV.Columns.Add(this.clmDescr);
            this.lstV.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lstV.Location = new System.Drawing.Point(3, 88);
            this.lstV.Name = "lstV";
            this.lstV.Size = new System.Drawing.Size(622, 282);
            this.lstV.TabIndex = 23;
            this.lstV.View = System.Windows.Forms.View.Details;
            this.lstV.ItemActivate += new System.EventHandler(this.lstV_ItemActivate);
            this.lstV.SelectedIndexChanged += new System.EventHandler(this.lstV_SelectedIndexChanged);
            // 
            // clmModule
            // 
            this.clmModule.Text = "ID";
            this.clmModule.Width = 62;
            // 
            // clmAddress
            // 
            this.clmAddress.Text = "Address";
            this.clmAddress.Width = 65;
            // 
            // clmBaudrate
            // 
            this.clmBaudrate.Text = "Baud Rate";
            this.clmBaudrate.Width = 85;
            // 
            // clmChecksum
            // 
            this.clmChecksum.Text = "Checksum";
            this.clmChecksum.Width = 83;
            // 
            // clmFormat
            // 
            this.clmFormat.Text = "Format";
            this.clmFormat.Width = 62;
            // 
            // clmStatus
            // 
            this.clmStatus.Text = "Status";
            this.clmStatus.Width = 60;
            // 
            // clmDescr
            // 
            this.clmDescr.Text = "Description";
            this.clmDescr.Width = 230;
            // 
            // searchBar
            // 
            this.searchBar.Buttons.Add(this.tlComport);
            this.searchBar.Buttons.Add(this.tlStartSearch);
            this.searchBar.Buttons.Add(this.tlStopSearch);
            this.searchBar.Buttons.Add(this.tlTool);
            this.searchBar.Buttons.Add(this.tlAbout);
            this.searchBar.ImageList = imgList;
            this.searchBar.Name = "searchBar";
            this.searchBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.searchBar_ButtonClick);
            // 
            // tlStartSearch
            // 
            this.tlStartSearch.ImageIndex = 1;
            this.tlStartSearch.ToolTipText = "Start Search";
            // 
            // tlStopSearch
            // 
            this.tlStopSearch.ImageIndex = 2;
            this.tlStopSearch.ToolTipText = "Stop Search";
            // 
            // pBar
            // 
            this.pBar.Location = new System.Drawing.Point(1, 376);
            this.pBar.Maximum = 255;
            this.pBar.Name = "pBar";
            this.pBar.Size = new System.Drawing.Size(624, 13);
            this.pBar.Value = 50;
            // 
            // txtEnd
            // 
            this.txtEnd.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtEnd.Location = new System.Drawing.Point(302, 60);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(56, 26);
            this.txtEnd.TabIndex = 62;
            this.txtEnd.Text = "255";
            // 
            // lbEnd
            // 
            this.lbEnd.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbEnd.Location = new System.Drawing.Point(186, 63);
            this.lbEnd.Name = "lbEnd";
            this.lbEnd.Size = new System.Drawing.Size(100, 16);
            this.lbEnd.Text = "End Address";
            // 
            // txtStart
            // 
            this.txtStart.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtStart.Location = new System.Drawing.Point(133, 59);
            this.txtStart.Name = "txtStart";
            this.txtStart.Size = new System.Drawing.Size(47, 26);
            this.txtStart.TabIndex = 61;
            this.txtStart.Text = "0";
            // 
            // lbStart
            // 
            this.lbStart.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.lbStart.Location = new System.Drawing.Point(3, 62);
            this.lbStart.Name = "lbStart";
            this.lbStart.Size = new System.Drawing.Size(109, 16);
            this.lbStart.Text = "Start Address";
            // 
            // statusBar
            // 
            this.statusBar.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.statusBar.Location = new System.Drawing.Point(0, 392);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(628, 27);
            // 
            // tlComport
            // 
            this.tlComport.ImageIndex = 0;
            this.tlComport.ToolTipText = "COM Port";
            // 
            // tlTool
            // 
            this.tlTool.ImageIndex = 3;
            this.tlTool.ToolTipText = "Tools";
            // 
            // tlAbout
            // 
            this.tlAbout.ImageIndex = 4;
            this.tlAbout.ToolTipText = "Help";
            // 
            // frmMain
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(628, 419);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.txtEnd);
            this.Controls.Add(this.lbEnd);
            this.Controls.Add(this.txtStart);
            this.Controls.Add(this.lbStart);
            this.Controls.Add(this.pBar);
            this.Controls.Add(this.searchBar);
            this.Controls.Add(this.lstV);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog ;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Name = "frmMain";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Activated += new System.EventHandler(this.frmMain_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);

            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Closes the search port before the form closes.
        /// </summary>
        private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StopSearch();
        }

    }
}
