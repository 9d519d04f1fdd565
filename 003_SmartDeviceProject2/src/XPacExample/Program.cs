/*
 * Runs each XPac call once, in order, and prints each result, trimming trailing NUL characters
 * from strings the library returns. The exit code is 0 only when the serial command gets a reply;
 * it is 1 when the port does not open or the command fails.
 */
using System;
using System.Text;
using XPacNET;
namespace XPacExample
{
    /// <summary>
    /// A short tour of XPacNET: identity, EEPROM, a digital output, a module command over a serial
    /// port and an error message. The port is the first argument (default COM2).
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "COM2";
            Console.WriteLine("Serial number: " + XPac.pac_GetSerialNumber());
            Console.WriteLine("SDK version: " + XPac.pac_GetXPacSDKVersion().TrimEnd('\0'));
            Console.WriteLine("XPacNET version: " + XPac.pac_GetXPacNETVersion());
            for (byte slot = 0; slot < XPac.pac_GetSlotCount(); slot++)
            {
                string name = string.Empty;
                XPac.pac_GetModuleName(slot, ref name);
                // A name that is empty once its NUL padding is trimmed is shown as (empty).
                Console.WriteLine("Slot " + slot + ": " + (name.TrimEnd('\0').Length > 0 ? name.TrimEnd('\0') : "(empty)"));
            }

            // EEPROM writes are enabled only around the single write and disabled again before the
            // read-back.
            XPac.pac_EnableEEPROM(true);
            XPac.pac_WriteByte(16, 0x5A, XPac.PAC_MEM_EEPROM);
            XPac.pac_EnableEEPROM(false);
            Console.WriteLine("EEPROM[16] = 0x" + XPac.pac_ReadByte(16, XPac.PAC_MEM_EEPROM).ToString("X2"));

            uint dout = 0;
            // 0x81 is binary 10000001, setting the first and last of the 8 channels (bits 0 and
            // 7).
            XPac.pac_WriteDO(IntPtr.Zero, 0, 8, 0x81);
            XPac.pac_ReadDO(IntPtr.Zero, 0, 8, ref dout);
            Console.WriteLine("Slot 0 DO = 0x" + dout.ToString("X2"));

            // The open string is port, baud, parity, data bits and stop bits, e.g.
            // "COM2,9600,N,8,1"; a failed open is recognised by the handle value -1.
            IntPtr h = XPac.uart_Open(port + ",9600,N,8,1");
            if (h == new IntPtr(-1))
            {
                Console.WriteLine("Open " + port + " failed: " + XPac.pac_GetErrorMessage(XPac.pac_GetLastError()));
                return 1;
            }
            // The buffer starts zero-filled, so the NULs after the ASCII reply are trimmed before
            // printing.
            byte[] reply = new byte[1024];
            bool ok = XPac.uart_SendCmd(h, XPac.AnsiString("$01M"), reply);
            Console.WriteLine("$01M -> " + (ok ? Encoding.ASCII.GetString(reply).TrimEnd('\0') : XPac.pac_GetErrorMessage(XPac.pac_GetLastError())));
            XPac.uart_Close(h);

            Console.WriteLine("Error 0x10003: " + XPac.pac_GetErrorMessage(0x10003));
            return ok ? 0 : 1;
        }
    }
}
