using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
namespace LANNOTRA
{
    /// <summary>
    /// Module search over a COM port or the backplane, and loading of a module's screen.
    /// </summary>
    public static class Utility
    {
        public static SearchComportOption sOption = new SearchComportOption();
        public static int OSPlatform;
        /// <summary>
        /// Set by OpenCom and cleared by CloseCom; a search runs while it is set.
        /// </summary>
        private static bool searching;

        public static void Init()
        {
            sOption = Document.LoadSearchOption();
            OSPlatform = Platform.GetPlatForm();
        }

        public static String GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static void OpenCom(short port)
        {
            searching = IOAPI.uart_Open(port, Var.BaudRateSelection[10], 8, (byte)Parity.None, (byte)StopBits.One) == 0;
            if (!searching)
            {
                EventCenter.Raise("Open COM" + port.ToString() + " failed", "Search");
            }
        }

        public static void CloseCom(short port)
        {
            searching = false;
            IOAPI.uart_Close(port);
        }

        /// <summary>
        /// Tries every chosen protocol, baud rate, checksum and format at each address from
        /// sOption.startAddress to endAddress, and raises FindIOEvent for each module that answers.
        /// </summary>
        public static void SearchComport()
        {
            SearchComportOption o = sOption;
            bool[] protocols = { o.useDCON, o.useModbusRTU };
            bool[] checksums = { o.useNoChecksum, o.useChecksum };
            bool[] formats = { o.useN81, o.useN82, o.useEven, o.useOdd };
            for (short protocol = 0; protocol < 2; protocol++)
            for (int baud = 0; baud < Var.BaudRateSelection.Length; baud++)
            for (short checksum = 0; checksum < 2; checksum++)
            for (int format = 0; format < 4; format++)
            {
                if (!protocols[protocol] || !o.useBaudrate[baud] || !checksums[checksum] || !formats[format]
                    || (protocol == 1 && checksum == 1))
                {
                    continue;
                }
                CIO settings = new CIO();
                SetFormat(settings, format);
                if (!searching || IOAPI.uart_Open(o.portNumber, Var.BaudRateSelection[baud], settings.useDataBit, settings.useParity, settings.useStopBit) != 0)
                {
                    return;
                }
                for (int aa = o.startAddress; aa <= o.endAddress && searching; aa++)
                {
                    CIO line = new CIO();
                    line.usePort = o.portNumber;
                    line.useBaudrate = baud;
                    line.useChecksum = checksum;
                    line.useProtocol = protocol;
                    line.useTimeout = o.useTimeout;
                    line.netAddress = (short)aa;
                    SetFormat(line, format);
                    EventCenter.Searching(line);
                    if (searching)
                    {
                        AskName(line);
                    }
                }
            }
        }

        /// <summary>
        /// Asks address 00 of each backplane slot at 115200 N81 and raises FindIOEvent for each
        /// module found.
        /// </summary>
        public static void SearchBackPlane()
        {
            short port = BackPlanePort();
            OpenCom(port);
            int slots = Platform.GetSlotCount();
            for (short slot = 0; slot < slots && searching; slot++)
            {
                Platform.ChangeToSlot((byte)slot);
                CIO line = new CIO();
                line.usePort = port;
                line.useBaudrate = 10;
                line.useTimeout = sOption.useTimeout;
                line.slotLocate = slot;
                EventCenter.Searching(line);
                if (searching)
                {
                    AskName(line);
                }
            }
            CloseCom(port);
        }

        /// <summary>
        /// Loads the module's configuration library, shows its screen for io as a dialog and
        /// raises FormActivatedEvent when it closes.
        /// </summary>
        public static void LoadIO(string path, CIO io, bool isOffline)
        {
            Assembly lib = Assembly.LoadFrom(path.Replace('\\', System.IO.Path.DirectorySeparatorChar));
            Form screen = null;
            foreach (Type t in lib.GetExportedTypes())
            {
                if (typeof(Form).IsAssignableFrom(t) && t.GetConstructor(new Type[] { typeof(CIO), typeof(bool) }) != null)
                {
                    screen = (Form)Activator.CreateInstance(t, io, isOffline);
                    break;
                }
            }
            if (screen == null)
            {
                throw new EntryPointNotFoundException(path + " has no module screen");
            }
            screen.ShowDialog();
            screen.Dispose();
            EventCenter.FormActivated(io.module.ID);
        }

        /// <summary>
        /// COM0 on PXA270, COM1 on PXA720 and XP, as frmMain's StartSearch treats them.
        /// </summary>
        internal static short BackPlanePort()
        {
            return (short)(OSPlatform == (int)OSType.PXA270 ? 0 : 1);
        }

        internal static void SetFormat(CIO io, int format)
        {
            io.useDataBit = 8;
            io.useParity = (byte)(format == (int)Option.EVEN ? Parity.Even : format == (int)Option.ODD ? Parity.Odd : Parity.None);
            io.useStopBit = (byte)(format == (int)Option.N82 ? StopBits.Two : StopBits.One);
        }

        /// <summary>
        /// Asks io's address for its name ($AAM, or Modbus 46h/00h) and raises FindIOEvent with io
        /// holding the module's data.
        /// </summary>
        private static void AskName(CIO io)
        {
            CmdDebug p = new CmdDebug("");
            short readCnt = 0, wT = 0;
            string name = null;
            if (io.useProtocol == 0)
            {
                string rec = string.Empty;
                if (IOAPI.doDCONCmd(io, p, ref readCnt, string.Format("${0:X2}M", io.netAddress), ref rec, ref wT) == 0 && rec.Length > 3)
                {
                    name = rec.Substring(3);
                }
            }
            else
            {
                byte[] rec = new byte[256];
                if (IOAPI.doModbusCmd(io, p, 3, new byte[] { (byte)io.netAddress, 0x46, 0x00 }, ref readCnt, rec, ref wT) == 0 && readCnt > 3)
                {
                    name = Encoding.ASCII.GetString(rec, 3, readCnt - 3);
                }
            }
            if (name == null)
            {
                return;
            }
            io.module.ID = name;
            var data = IOModule.Find(name);
            if (data != null && data.ContainsKey("Descr") && data.ContainsKey("DLL"))
            {
                io.module.ioDescr = data["Descr"];
                io.module.moduleDLL = data["DLL"];
            }
            EventCenter.FindIO(io);
        }
    }
}
