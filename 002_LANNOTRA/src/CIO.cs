using System;
namespace LANNOTRA
{
    /// <summary>
    /// A module found by a search or chosen for configuration, with the line it answers on.
    /// </summary>
    public class CIO
    {
        public short netAddress;
        /// <summary>
        /// Backplane slot, or -1 when the module is not on the backplane.
        /// </summary>
        public short slotLocate = -1;
        public short usePort;
        /// <summary>
        /// Baud rate code (index of Var.BaudRateSelection); frmTerminal puts the rate itself here.
        /// </summary>
        public int useBaudrate;
        public short useChecksum;
        public byte useDataBit = 8;
        public byte useParity = (byte)Parity.None;
        public byte useStopBit = (byte)StopBits.One;
        /// <summary>
        /// 0 DCON, 1 Modbus RTU, 3 Modbus ASCII
        /// </summary>
        public short useProtocol;
        /// <summary>
        /// ms
        /// </summary>
        public short useTimeout = 200;
        public short retry = 1;
        public IOModule module = new IOModule();
    }
    /// <summary>
    /// The search options edited by ComportOption and saved by Document.SaveSearchOption.
    /// </summary>
    public class SearchComportOption
    {
        public short portNumber = 2;
        public short startAddress = 0;
        public short endAddress = 255;
        public short useTimeout = 200;
        public bool useN81 = true;
        public bool useN82;
        public bool useEven;
        public bool useOdd;
        /// <summary>
        /// Baud rates to try, indexed by the baud rate code.
        /// </summary>
        public bool[] useBaudrate = new bool[Var.BaudRateSelection.Length];
        public bool useNoChecksum = true;
        public bool useChecksum;
        public bool useDCON = true;
        public bool useModbusRTU;
        public SearchComportOption()
        {
            useBaudrate[6] = true;
            useBaudrate[10] = true;
        }
    }
    /// <summary>
    /// One command's exchange, filled by IOAPI.
    /// </summary>
    public class CmdDebug
    {
        public string cmd;
        public string rec = string.Empty;
        public CmdDebug(string cmd)
        {
            this.cmd = cmd;
        }
    }
}
