using System;
namespace LANNOTRA
{
    /// <summary>
    /// Parity codes as the library and the modules use them.
    /// </summary>
    public enum Parity
    {
        None = 0,
        Odd = 1,
        Even = 2
    };
    public enum StopBits
    {
        One = 1,
        Two = 2
    };
    /// <summary>
    /// 資料格式: index of Var.parityS and Var.parityString
    /// </summary>
    public enum Option
    {
        N81 = 0,
        N82 = 1,
        EVEN = 2,
        ODD = 3
    };
    /// <summary>
    /// Tables shared by the library and the forms.
    /// </summary>
    public static class Var
    {
        /// <summary>
        /// Indexed by Platform.GetPlatForm().
        /// </summary>
        public static readonly string[] platformString = { "PC", "PXA270", "PXA720", "XP" };
        public static readonly string[] parityS = { "N81", "N82", "E81", "O81" };
        public static readonly string[] parityString = { "None Parity", "None Parity, 2 Stop Bits", "Even Parity", "Odd Parity" };
        /// <summary>
        /// Indexed by the module's baud rate code (03 = 1200 ... 0A = 115200).
        /// </summary>
        public static readonly int[] BaudRateSelection = { 0, 0, 0, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        public static readonly string[] checksumStr = { "Disable", "Enable" };
        /// <summary>
        /// Indexed by the protocol code: 0 DCON, 1 Modbus RTU, 3 Modbus ASCII.
        /// </summary>
        public static readonly string[] protocolStr = { "DCON", "Modbus RTU", "Modbus ASCII", "Modbus ASCII" };
        /// <summary>
        /// Text of each code IOAPI returns.
        /// </summary>
        public static readonly string[] ErrorCodeStr = {
            "No Error",
            "Port Not Open",
            "Open Port Failed",
            "Send Command Failed",
            "Timeout, No Response",
            "Checksum Error",
            "Response Too Short",
            "Modbus CRC Error",
            "Modbus LRC Error",
            "Response From Another Address",
            "Modbus ASCII Frame Error",
            "Unknown Protocol",
            "Invalid Command",
            "Modbus Exception"
        };
    }
}
