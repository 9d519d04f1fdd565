/*
 * Exposes a native I/O controller library to managed code as static P/Invoke declarations, plus a
 * few wrappers that marshal text and memory buffers. Most members forward straight to
 * XPacSDK_CE.dll. The wrappers allocate fixed-size byte buffers, let the native side fill them and
 * decode them with WideString, or encode outgoing strings with AnsiString. Port-based calls share
 * an IntPtr handle returned by uart_Open, which is passed to the uart_ calls, the hPort I/O calls
 * and PurgeComm. Raw buffer- and pointer-based imports sit in the nested LANNOTRA class, and
 * direct slot and address byte access sits in UndocumentedAPI.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace XPacNET
{
    /// <summary>
    /// Stateless holder: every member is static or const, so creating an instance gains nothing.
    /// </summary>
    public class XPac
    {
        public const int PAC_PARALLEL = 128;
        public const int PAC_SCAN = 64;
        public const int PAC_DI32 = 227;
        public const int PAC_32BIT = 32;
        public const int PAC_DO32 = 224;
        public const int PAC_DI16DO16 = 226;
        public const int PAC_DI16 = 195;
        public const int PAC_DO16 = 192;
        public const int PAC_DI8DO8 = 194;
        public const int PAC_8K = 8000;

        /// <summary>
        /// Values for the mem_type argument of pac_GetMemorySize, pac_ReadMemory, pac_WriteMemory,
        /// pac_ReadByte and pac_WriteByte.
        /// </summary>
        public const int PAC_MEM_SRAM = 0;
        public const int PAC_MEM_EEPROM = 1;

        /// <summary>
        /// Values for the wdt argument of the enable, disable, refresh, state and time watchdog
        /// calls, which pick the watchdog each call acts on.
        /// </summary>
        public const int PAC_WDT_HW = 0;
        public const int PAC_WDT_OS = 1;

        /// <summary>
        /// Values for the ctoType argument of uart_SetTimeOut, which choose the timeout that msec
        /// is applied to.
        /// </summary>
        public const int CTO_TIMEOUT_ALL = 0;
        public const int CTO_READ_RETRY_TIMEOUT = 1;
        public const int CTO_READ_TOTAL_TIMEOUT = 2;
        public const int CTO_WRITE_TOTAL_TIMEOUT = 3;

        public const int PAC_INTR_DONE = 0;
        public const int PAC_INTR_EXIT = 1;
        public const int PAC_INTR_FAIL = 2;

        /// <summary>
        /// Values for the iType argument of pac_SetTriggerType.
        /// </summary>
        public const int INTR_RISING_TRIG = 0;
        public const int INTR_LEVEL_TRIG = 1;
        public const int INTR_Falling_TRIG = 2;

        /// <summary>
        /// Signature of slot interrupt handlers passed to pac_RegisterSlotInterrupt. The native
        /// side holds only a function pointer, so the caller must keep its own reference to the
        /// delegate instance while it stays registered. Otherwise the garbage collector may reclaim
        /// it while native code can still call it.
        /// </summary>
        public delegate int PAC_CALLBACK_FUNC();

        public XPac()
        {
        }

        /// <summary>
        /// Each import binds by its exact EntryPoint name. If XPacSDK_CE.dll or the export is
        /// missing, the failure surfaces as an exception on the first call to that method, not when
        /// the class is loaded.
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetModuleType")]
        public static extern int pac_GetModuleType(byte slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetRotaryID")]
        public static extern int pac_GetRotaryID();

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ChangeSlot")]
        public static extern void pac_ChangeSlot(byte slotNo);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_CheckSDKVersion")]
        public static extern bool pac_CheckSDKVersion(uint version);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetSlotCount")]
        public static extern int pac_GetSlotCount();

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetDIPSwitch")]
        public static extern int pac_GetDIPSwitch();

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetBatteryLevel")]
        public static extern int pac_GetBatteryLevel(int nBattery);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ModuleExists")]
        public static extern bool pac_ModuleExists(IntPtr hPort, byte slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetMemorySize")]
        public static extern uint pac_GetMemorySize(int mem_type);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_EnableEEPROM")]
        public static extern void pac_EnableEEPROM(bool bEnable);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_EnableWatchDog")]
        public static extern bool pac_EnableWatchDog(int wdt, uint value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_DisableWatchDog")]
        public static extern void pac_DisableWatchDog(int wdt);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_RefreshWatchDog")]
        public static extern void pac_RefreshWatchDog(int wdt);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetWatchDogState")]
        public static extern bool pac_GetWatchDogState(int wdt);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetWatchDogTime")]
        public static extern uint pac_GetWatchDogTime(int wdt);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_SetWatchDogTime")]
        public static extern bool pac_SetWatchDogTime(int wdt, uint value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_Close")]
        public static extern bool uart_Close(IntPtr hPort);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_Send")]
        public static extern bool uart_Send(IntPtr hPort, byte[] buf);

        /// <summary>
        /// [In, Out] makes the marshaler copy native writes back into the managed array, so buf
        /// must already have its full size before the call. The native side gets no separate length
        /// here.
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_Recv")]
        public static extern bool uart_Recv(IntPtr hPort, [In, Out] byte[] buf);

        /// <summary>
        /// szResult must be allocated large enough before the call; the reply written into it is
        /// copied back because of [In, Out].
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_SendCmd")]
        public static extern bool uart_SendCmd(IntPtr hPort, byte[] cmd, [In, Out] byte[] szResult);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_SetTimeOut")]
        public static extern void uart_SetTimeOut(IntPtr hPort, uint msec, int ctoType);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_EnableCheckSum")]
        public static extern void uart_EnableCheckSum(IntPtr hPort, bool bEnable);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_SetTerminator")]
        public static extern void uart_SetTerminator(IntPtr hPort, byte[] szTerm);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_Write")]
        public static extern bool uart_Write(IntPtr hPort, byte[] buf);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_Read")]
        public static extern bool uart_Read(IntPtr hPort, byte[] buf);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_GetOutputLineStatus")]
        public static extern bool uart_GetOutputLineStatus(IntPtr hPort);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_GetDataSize")]
        public static extern uint uart_GetDataSize(IntPtr hPort, int data);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_GetLineStatus")]
        public static extern bool uart_GetLineStatus(IntPtr hPort, int pin);

        /// <summary>
        /// The Bin variants pass explicit byte counts next to the arrays. The marshaler cannot
        /// compare those counts with the array sizes, so each length must not exceed its array.
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_BinSend")]
        public static extern bool uart_BinSend(IntPtr hPort, byte[] buf, int length);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_BinSendCmd")]
        public static extern bool uart_BinSendCmd(IntPtr hPort, byte[] cmd, int length, [In, Out] byte[] result, int resultLength);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_BinRecv")]
        public static extern bool uart_BinRecv(IntPtr hPort, [In, Out] byte[] buf, int length);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetLastError")]
        public static extern uint pac_GetLastError();

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_SetLastError")]
        public static extern void pac_SetLastError(uint errno);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ClearLastError")]
        public static extern void pac_ClearLastError();

        /// <summary>
        /// Private; callers use the pac_GetErrorMessage wrapper below, which supplies the buffer
        /// and trims the text.
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetErrorMessage")]
        private static extern void _pac_GetErrorMessage(uint dwMessageID, [In, Out] byte[] lpBuffer);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_WriteDO")]
        public static extern bool pac_WriteDO(IntPtr hPort, int slot, int iDO_TotalCh, uint lDO_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_WriteDOBit")]
        public static extern bool pac_WriteDOBit(IntPtr hPort, int slot, int iDO_TotalCh, int iChannel, int iBitValue);

        /// <summary>
        /// The value read comes back through the ref parameter, separate from the bool return.
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadDO")]
        public static extern bool pac_ReadDO(IntPtr hPort, int slot, int iDO_TotalCh, ref uint IDO_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadDI")]
        public static extern bool pac_ReadDI(IntPtr hPort, int slot, int iDI_TotalCh, ref uint lDI_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadDIO")]
        public static extern bool pac_ReadDIO(IntPtr hPort, int slot, int iDI_TotalCh, int iDO_TotalCh, ref uint lDI_Value, ref uint lDO_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadDILatch")]
        public static extern bool pac_ReadDILatch(IntPtr hPort, int slot, int iDI_TotalCh, int iLatchType, ref uint lDI_Latch_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ClearDILatch")]
        public static extern bool pac_ClearDILatch(IntPtr hPort, int slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadDIOLatch")]
        public static extern bool pac_ReadDIOLatch(IntPtr hPort, int slot, int iDI_TotalCh, int iDO_TotalCh, int iLatchType, ref uint lDI_Latch_Value, ref uint lDO_Latch_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ClearDIOLatch")]
        public static extern bool pac_ClearDIOLatch(IntPtr hPort, int slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadDICNT")]
        public static extern bool pac_ReadDICNT(IntPtr hPort, int slot, int iChannel, int iDI_TotalCh, ref uint lCounter_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ClearDICNT")]
        public static extern bool pac_ClearDICNT(IntPtr hPort, int slot, int iChannel, int iDI_TotalCh);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_WriteAO")]
        public static extern bool pac_WriteAO(IntPtr hPort, int slot, int iChannel, int iAO_TotalCh, float fValue);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadAO")]
        public static extern bool pac_ReadAO(IntPtr hPort, int slot, int iChannel, int iAO_TotalCh, ref float fValue);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadAI")]
        public static extern bool pac_ReadAI(IntPtr hPort, int slot, int iChannel, int iAI_TotalCh, ref float fValue);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadAIHex")]
        public static extern bool pac_ReadAIHex(IntPtr hPort, int slot, int iChannel, int iAI_TotalCh, ref int iValue);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadAIAll")]
        public static extern bool pac_ReadAIAll(IntPtr hPort, int slot, float[] fValue);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadAIAllHex")]
        public static extern bool pac_ReadAIAllHex(IntPtr hPort, int slot, int[] iValue);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadCNT")]
        public static extern bool pac_ReadCNT(IntPtr hPort, int slot, int iChannel, ref uint lCounter_Value);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ClearCNT")]
        public static extern bool pac_ClearCNT(IntPtr hPort, int slot, int iChannel);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadCNTOverflow")]
        public static extern bool pac_ReadCNTOverflow(IntPtr hPort, int slot, int iChannel, ref int iOverflow);

        /// <summary>
        /// Registration hands the native layer a function pointer built from f; see
        /// PAC_CALLBACK_FUNC on keeping f alive.
        /// </summary>
        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_RegisterSlotInterrupt")]
        public static extern bool pac_RegisterSlotInterrupt(byte slot, PAC_CALLBACK_FUNC f);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_UnregisterSlotInterrupt")]
        public static extern bool pac_UnregisterSlotInterrupt(byte slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_SetSlotInterruptPriority")]
        public static extern bool pac_SetSlotInterruptPriority(byte slot, int nPriority);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_EnableSlotInterrupt")]
        public static extern void pac_EnableSlotInterrupt(byte slot, bool bEnable);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_InterruptDone")]
        public static extern void pac_InterruptDone(byte slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetSlotInterruptEvent")]
        public static extern IntPtr pac_GetSlotInterruptEvent(byte slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_SetTriggerType")]
        public static extern void pac_SetTriggerType(byte slot, int iType);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_InterruptInitialize")]
        public static extern bool pac_InterruptInitialize(byte slot);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_SetSlotInterruptEvent")]
        public static extern void pac_SetSlotInterruptEvent(byte slot, IntPtr hEvent);

        [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_DoEvents")]
        public static extern void pac_DoEvents();

        /// <summary>
        /// PurgeComm from the Windows CE API (coredll.dll), exposed so a port handle from uart_Open can have its
        /// buffers cleared. dwFlags selects which buffers are cleared.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "PurgeComm")]
        public static extern bool PurgeComm(IntPtr hPort, uint dwFlags);

        /// <summary>
        /// Reads the serial into a 32-byte buffer and reformats its first 16 characters as eight
        /// dash-separated pairs. WideString keeps every byte, trailing zeros included, so the
        /// decoded string is always 32 characters long and each Substring stays in range. Example:
        /// decoded text starting "0011223344556677" becomes "00-11-22-33-44-55-66-77", and
        /// characters past the sixteenth are dropped.
        /// </summary>
        public static string pac_GetSerialNumber()
        {
            byte[] buffer = new byte[32];
            LANNOTRA._pac_GetSerialNumber(buffer);
            string serial = WideString(buffer);

            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}",
                serial.Substring(0, 2),
                serial.Substring(2, 2),
                serial.Substring(4, 2),
                serial.Substring(6, 2),
                serial.Substring(8, 2),
                serial.Substring(10, 2),
                serial.Substring(12, 2),
                serial.Substring(14, 2));
        }

        /// <summary>
        /// Fills strName from a 128-byte buffer whether or not the native call succeeded, and
        /// returns the native return value unchanged. Any unused tail of the buffer appears as NUL
        /// characters in strName.
        /// </summary>
        public static int pac_GetModuleName(byte slot, ref string strName)
        {
            byte[] buffer = new byte[128];
            int result = LANNOTRA._pac_GetModuleName(slot, buffer);
            strName = WideString(buffer);
            return result;
        }

        /// <summary>
        /// Returns the decoded 32-byte buffer as is, so the string is 32 characters long with NUL
        /// padding after the native text.
        /// </summary>
        public static string pac_GetXPacSDKVersion()
        {
            byte[] buffer = new byte[32];
            LANNOTRA._pac_GetSDKVersion(buffer);
            return WideString(buffer);
        }

        /// <summary>
        /// A fixed literal for this managed wrapper, independent of what the native library reports
        /// through pac_GetXPacSDKVersion.
        /// </summary>
        public static string pac_GetXPacNETVersion()
        {
            return "1.1.1.1";
        }

        /// <summary>
        /// Same 32-byte fill-and-decode pattern as pac_GetXPacSDKVersion, with the same NUL padding
        /// in the result.
        /// </summary>
        public static string pac_GetBackplaneID()
        {
            byte[] buffer = new byte[32];
            LANNOTRA._pac_GetBackplaneID(buffer);
            return WideString(buffer);
        }

        /// <summary>
        /// fixed pins Buffer so the garbage collector cannot move it while native code writes
        /// through the pointer, which is valid only inside the block. Length is passed unchanged,
        /// so callers must keep Length no larger than Buffer.Length. A null or empty Buffer yields
        /// a null pointer.
        /// </summary>
        public static unsafe bool pac_ReadMemory(uint index, byte[] Buffer, uint Length, int mem_type)
        {
            fixed (byte* pBuffer = Buffer)
            {
                return LANNOTRA.pac_ReadMemory(index, pBuffer, Length, mem_type);
            }
        }

        /// <summary>
        /// Mirrors pac_ReadMemory, with data flowing from Buffer into the memory chosen by
        /// mem_type.
        /// </summary>
        public static unsafe bool pac_WriteMemory(uint index, byte[] Buffer, uint Length, int mem_type)
        {
            fixed (byte* pBuffer = Buffer)
            {
                return LANNOTRA.pac_WriteMemory(index, pBuffer, Length, mem_type);
            }
        }

        /// <summary>
        /// Returns 0 both when the stored byte is 0 and when the read fails. Callers that must tell
        /// these apart should call pac_ReadMemory and check its result.
        /// </summary>
        public static byte pac_ReadByte(uint index, int mem_type)
        {
            byte[] buffer = new byte[1];
            if (pac_ReadMemory(index, buffer, 1u, mem_type))
            {
                return buffer[0];
            }
            return 0;
        }

        /// <summary>
        /// Wraps b in a one-element array so pac_WriteMemory can pin it, and returns that call's
        /// result.
        /// </summary>
        public static bool pac_WriteByte(uint index, byte b, int mem_type)
        {
            byte[] buffer = new byte[1];
            buffer[0] = b;
            return pac_WriteMemory(index, buffer, 1u, mem_type);
        }

        /// <summary>
        /// The connection string goes to native code as null-terminated ASCII bytes. The returned
        /// handle is passed back without any check.
        /// </summary>
        public static IntPtr uart_Open(string ConnectionString)
        {
            return LANNOTRA._uart_Open(AnsiString(ConnectionString));
        }

        /// <summary>
        /// Decodes a 1024-byte message buffer and keeps only the text before the first '!'.
        /// Example: "Timeout!details" yields "Timeout". Text without a '!' comes back whole,
        /// trailing NUL padding included. The pattern is a literal exclamation mark, so Split acts
        /// like splitting on that one character.
        /// </summary>
        public static string pac_GetErrorMessage(uint dwMessageID)
        {
            byte[] buffer = new byte[1024];
            Regex separator = new Regex("!");
            _pac_GetErrorMessage(dwMessageID, buffer);
            string message = WideString(buffer);
            return separator.Split(message)[0];
        }

        /// <summary>
        /// Shifts iAddress by a fixed 4096, so 1 becomes 4097 and 0 becomes 4096. Inputs within
        /// 4096 of int.MaxValue wrap to negative numbers in the default unchecked context.
        /// </summary>
        public static int PAC_REMOTE_IO(int iAddress)
        {
            return iAddress + 4096;
        }

        /// <summary>
        /// Tests one bit of value. With value 5 and index 2, 5 &amp; 4 = 4, which gives true; with
        /// index 1, 5 &amp; 2 = 0, which gives false. C# masks an int shift count to its low five
        /// bits, so index 32 tests bit 0 again.
        /// </summary>
        public static bool pac_GetBit(int value, int index)
        {
            int bit = value & (1 << index);
            if (bit == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the UTF-16 text to ASCII and appends one zero byte. "COM1" becomes five bytes,
        /// the last being 0, which gives the native side a terminated string. Characters outside
        /// ASCII do not survive unchanged, and a null str throws.
        /// </summary>
        public static byte[] AnsiString([In] string str)
        {
            Encoding ascii = Encoding.ASCII;
            Encoding unicode = Encoding.Unicode;
            byte[] unicodeBytes = unicode.GetBytes(str);
            byte[] asciiBytes = Encoding.Convert(unicode, ascii, unicodeBytes);
            byte[] result = new byte[asciiBytes.Length + 1];
            asciiBytes.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Decodes every byte of CharStr as ASCII without stopping at the first zero. The returned
        /// string has one character per byte and keeps any NUL padding, so getting the bare text
        /// needs a trim of '\0'. A null array throws.
        /// </summary>
        public static string WideString(byte[] CharStr)
        {
            Encoding ascii = Encoding.ASCII;
            char[] chars = new char[ascii.GetCharCount(CharStr, 0, CharStr.Length)];
            ascii.GetChars(CharStr, 0, CharStr.Length, chars, 0);
            return new string(chars);
        }

        /// <summary>
        /// Raw imports whose buffer, pointer or byte-array string parameters the outer wrappers
        /// hide. pac_GetCPUVersion, pac_GetOSVersion and pac_GetMacAddress have no wrapper here, so
        /// a caller supplies its own buffer and can decode it with WideString.
        /// </summary>
        public class LANNOTRA
        {
            public LANNOTRA()
            {
            }

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetSerialNumber")]
            public static extern void _pac_GetSerialNumber(byte[] SerialNumber);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetBackplaneID")]
            public static extern void _pac_GetBackplaneID(byte[] BKID);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetModuleName")]
            public static extern int _pac_GetModuleName(byte slot, byte[] strName);

            /// <summary>
            /// Pointer parameters require the memory to be pinned first, which the outer
            /// pac_ReadMemory and pac_WriteMemory do with fixed.
            /// </summary>
            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_ReadMemory")]
            public static extern unsafe bool pac_ReadMemory(uint address, byte* lpBuffer, uint dwLength, int mem_type);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_WriteMemory")]
            public static extern unsafe bool pac_WriteMemory(uint address, byte* lpBuffer, uint dwLength, int mem_type);

            /// <summary>
            /// Takes the connection string as bytes, so it must already be null-terminated, as
            /// AnsiString produces it.
            /// </summary>
            [DllImport("XPacSDK_CE.dll", EntryPoint = "uart_Open")]
            public static extern IntPtr _uart_Open(byte[] ConnectionString);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetSDKVersion")]
            public static extern void _pac_GetSDKVersion(byte[] SDKVersion);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetCPUVersion")]
            public static extern void pac_GetCPUVersion(byte[] CPUVersion);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetOSVersion")]
            public static extern void pac_GetOSVersion(byte[] OSVersion);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_GetMacAddress")]
            public static extern void pac_GetMacAddress(byte LAN, byte[] MacAddress);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "pac_EnableLED")]
            public static extern void pac_EnableLED(int pin, bool flag);
        }

        /// <summary>
        /// Imports whose entry points carry a leading underscore. They read or write single bytes
        /// at a slot or address given as raw numbers, and managed code applies no checks.
        /// </summary>
        public class UndocumentedAPI
        {
            public UndocumentedAPI()
            {
            }

            [DllImport("XPacSDK_CE.dll", EntryPoint = "_pac_slot_inp")]
            public static extern byte pac_slot_inp(byte slot, int addr);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "_pac_slot_outp")]
            public static extern void pac_slot_outp(byte slot, int addr, byte value);

            [DllImport("XPacSDK_CE.dll", EntryPoint = "_pac_outp")]
            public static extern void pac_outp(int addr, byte value);
        }
    }
}
