/*
 * Talks DCON and Modbus to modules over one shared SerialPort, and uart_Open must come before any
 * command. doDCONCmd and doModbusCmd build the outgoing frame and hand it to Exchange with a
 * function that decides when the reply is whole. They then check and strip the reply's checksum
 * and report through Finish. Finish stores the reply text in the CmdDebug and raises
 * EventCenter.Config. Every command returns a short code, where 0 means success.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.Text;
using System.Threading;
namespace LANNOTRA
{
    /// <summary>
    /// DCON and Modbus commands over a serial port. Commands go to the port opened last.
    /// </summary>
    public static class IOAPI
    {
        /// <summary>
        /// The one port all commands use; opening a different port number closes it first.
        /// </summary>
        private static SerialPort com;

        public static String GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Opens COM + port with the line settings; an open port of that name takes the new settings.
        /// </summary>
        /// <returns>0, or 2 when the port cannot be opened</returns>
        public static short uart_Open(short port, int baudRate, byte dataBits, byte parity, byte stopBits)
        {
            try
            {
                string name = "COM" + port.ToString();
                if (com != null && com.IsOpen && com.PortName != name)
                {
                    com.Close();
                }
                // A closed or missing port gets a new SerialPort; an open one of the same name is
                // reused, and only its settings change.
                if (com == null || !com.IsOpen)
                {
                    com = new SerialPort(name);
                }
                com.BaudRate = baudRate;
                com.DataBits = dataBits;
                // The byte is cast straight to the framework enum, so callers' parity and stop bit
                // values are read as System.IO.Ports numbers.
                com.Parity = (System.IO.Ports.Parity)parity;
                com.StopBits = (System.IO.Ports.StopBits)stopBits;
                if (!com.IsOpen)
                {
                    com.Open();
                }
                return 0;
            }
            catch (Exception)
            {
                // Any exception while naming, setting or opening the port gives 2.
                return 2;
            }
        }

        public static void uart_Close(short port)
        {
            // Closes only when the open port has this number, so closing any other number does
            // nothing.
            if (com != null && com.IsOpen && com.PortName == "COM" + port.ToString())
            {
                com.Close();
            }
        }

        /// <summary>
        /// Sends cmd (with its checksum when io.useChecksum is 1) and CR, and returns the reply up to
        /// CR without its checksum in rec.
        /// </summary>
        public static short doDCONCmd(CIO io, CmdDebug p, ref short readCnt, string cmd, ref string rec, ref short wT)
        {
            p.cmd = cmd;
            readCnt = 0;
            rec = string.Empty;
            string send = cmd;
            // Checksum("$00M") sums 36 + 48 + 48 + 77 = 209, so "$00MD1" followed by CR goes out.
            if (io.useChecksum == 1)
            {
                send += Checksum(cmd);
            }
            EventCenter.Config(0, "Send", send);
            byte[] reply;
            short err = Exchange(io, Encoding.ASCII.GetBytes(send + "\r"), DCONFrameEnd, out reply, ref wT);
            if (err == 0)
            {
                // The last byte is the CR that ended the frame, and it is dropped here.
                string s = Encoding.ASCII.GetString(reply, 0, reply.Length - 1);
                if (io.useChecksum == 1)
                {
                    // A reply of fewer than three characters cannot hold data and a two-digit sum,
                    // so it fails like a wrong sum. The sum is compared upper-cased, and the two
                    // digits are removed even on failure.
                    if (s.Length < 3 || Checksum(s.Substring(0, s.Length - 2)) != s.Substring(s.Length - 2).ToUpper())
                    {
                        err = 5;
                    }
                    s = s.Length < 2 ? s : s.Substring(0, s.Length - 2);
                }
                rec = s;
                readCnt = (short)s.Length;
                // A reply starting with "?" is kept in rec and still reported as received, but the
                // call returns 12.
                if (err == 0 && s.StartsWith("?"))
                {
                    err = 12;
                }
            }
            return Finish(p, err, rec);
        }

        /// <summary>
        /// Sends a Modbus frame: io.useProtocol 1 as RTU with its CRC, 3 as ASCII with its LRC.
        /// rec gets the reply without CRC or LRC.
        /// </summary>
        public static short doModbusCmd(CIO io, CmdDebug p, short len, byte[] cmd, ref short readCnt, byte[] rec, ref short wT)
        {
            readCnt = 0;
            byte[] pdu = new byte[len];
            // Only the first len bytes of cmd form the frame; cmd may be longer.
            Array.Copy(cmd, pdu, len);
            byte[] frame, reply;
            FrameEnd end;
            if (io.useProtocol == 1)
            {
                frame = Modbus.AddCRC(pdu);
                end = RTUFrameEnd;
            }
            else if (io.useProtocol == 3)
            {
                // For pdu 01 46 00 the LRC is 256 − (1 + 70 + 0) = 185 = B9, so the frame is
                // ":014600B9" followed by CR LF.
                frame = Encoding.ASCII.GetBytes(":" + Modbus.ModbusByteToStr(Modbus.AddLRC(pdu), len + 1).Replace(" ", "") + "\r\n");
                end = ASCIIFrameEnd;
            }
            else
            {
                // Any other protocol value returns 11 without sending anything or raising Send.
                return Finish(p, 11, "");
            }
            EventCenter.Config(0, "Send", Modbus.ModbusByteToStr(pdu, len));
            short err = Exchange(io, frame, end, out reply, ref wT);
            if (err != 0)
            {
                return Finish(p, err, "");
            }
            byte[] data;
            if (io.useProtocol == 1)
            {
                // RTUFrameEnd has already proved the CRC, so only its two bytes are removed.
                data = new byte[reply.Length - 2];
                Array.Copy(reply, data, data.Length);
            }
            else
            {
                try
                {
                    // Skips the leading colon and the closing CR LF before turning the hex text
                    // into bytes.
                    data = Modbus.ModbusStrToByte(Encoding.ASCII.GetString(reply, 1, reply.Length - 3));
                }
                catch (Exception)
                {
                    return Finish(p, 10, "");
                }
                // The last byte must equal the LRC of the bytes before it; it is then dropped.
                if (data.Length < 2 || Modbus.LRC(data, data.Length - 1) != data[data.Length - 1])
                {
                    return Finish(p, 8, "");
                }
                Array.Resize(ref data, data.Length - 1);
            }
            if (data.Length < 2)
            {
                return Finish(p, 6, "");
            }
            // rec is the caller's buffer and must hold the whole reply; AskName passes 256 bytes.
            Array.Copy(data, rec, data.Length);
            readCnt = (short)data.Length;
            // A reply from another address returns 9. A function code with its top bit set, which
            // is a Modbus exception reply, returns 13. Either reply is still copied into rec.
            if (data[0] != pdu[0])
            {
                err = 9;
            }
            else if ((data[1] & 0x80) != 0)
            {
                err = 13;
            }
            return Finish(p, err, Modbus.ModbusByteToStr(data, data.Length));
        }

        /// <summary>
        /// DCON checksum: the sum of the characters, as two upper-case hex digits.
        /// </summary>
        internal static string Checksum(string s)
        {
            int sum = 0;
            foreach (char c in s)
            {
                sum += c;
            }
            // Only the low byte of the sum counts: 209 gives "D1" and 300 gives "2C".
            return (sum & 0xFF).ToString("X2");
        }

        private static short Finish(CmdDebug p, short err, string rec)
        {
            p.rec = rec;
            // Codes 0, 12 and 13 mean a reply arrived, so they are logged as received. Every other
            // code is looked up in Var.ErrorCodeStr, which must have an entry for it.
            if (err == 0 || err == 12 || err == 13)
            {
                EventCenter.Config(1, "Receive", rec);
            }
            else
            {
                EventCenter.Config(4, "Error", Var.ErrorCodeStr[err]);
            }
            return err;
        }

        /// <summary>
        /// 0 while the reply is incomplete, 1 when it is whole, or an error code.
        /// </summary>
        private delegate short FrameEnd(byte[] buf, int count);

        private static short DCONFrameEnd(byte[] buf, int count)
        {
            // Exchange calls this only after a read, so count is at least 1; the frame is whole
            // once the newest byte is CR.
            return (short)(buf[count - 1] == '\r' ? 1 : 0);
        }

        private static short RTUFrameEnd(byte[] buf, int count)
        {
            // Running the CRC over a frame together with its own CRC gives 0, which marks the
            // frame as whole. Four bytes are the least that can hold address, function and CRC.
            return (short)(count >= 4 && Modbus.CRC16(buf, count) == 0 ? 1 : 0);
        }

        private static short ASCIIFrameEnd(byte[] buf, int count)
        {
            if (count < 2 || buf[count - 1] != '\n' || buf[count - 2] != '\r')
            {
                return 0;
            }
            // A frame that ends in CR LF but does not start with a colon gives 10, which Exchange
            // returns as the error.
            return (short)(buf[0] == ':' ? 1 : 10);
        }

        /// <summary>
        /// Writes frame and reads until end says the reply is whole or io.useTimeout ms pass.
        /// wT gets the time waited in ms.
        /// </summary>
        private static short Exchange(CIO io, byte[] frame, FrameEnd end, out byte[] reply, ref short wT)
        {
            reply = null;
            if (com == null || !com.IsOpen)
            {
                return 1;
            }
            long freq = 0, start = 0, now = 0;
            Platform.QueryPerformanceFrequency(ref freq);
            Platform.QueryPerformanceCounter(ref start);
            byte[] buf = new byte[1024];
            int count = 0;
            short state = 0;
            try
            {
                // Bytes left from an earlier reply are dropped so they are not read as part of
                // this one.
                com.DiscardInBuffer();
                com.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                return 3;
            }
            do
            {
                int n = com.BytesToRead;
                if (n > 0)
                {
                    // Reads what has arrived, never more than the buffer has room for.
                    count += com.Read(buf, count, Math.Min(n, buf.Length - count));
                    state = end(buf, count);
                }
                else
                {
                    // Waits 1 ms when nothing has arrived, so the loop does not spin.
                    Thread.Sleep(1);
                }
                Platform.QueryPerformanceCounter(ref now);
                // Ticks are turned into ms: with a frequency of 10,000,000 and 2,500,000 ticks
                // passed, wT is 250. The value is capped at 32767 so the cast to short cannot
                // wrap.
                wT = (short)Math.Min((now - start) * 1000 / freq, short.MaxValue);
            } while (state == 0 && wT < io.useTimeout && count < buf.Length);
            if (state == 0)
            {
                // No byte at all gives 4. A partial reply gives 7 for RTU and 6 otherwise, and a
                // full 1024-byte buffer without an end counts as partial.
                return (short)(count == 0 ? 4 : (io.useProtocol == 1 ? 7 : 6));
            }
            if (state != 1)
            {
                // Codes from the end function other than 1, such as 10, are returned as they are.
                return state;
            }
            reply = new byte[count];
            Array.Copy(buf, reply, count);
            return 0;
        }
    }

    /// <summary>
    /// Modbus frames as text ("01 46 00") and their CRC-16 and LRC.
    /// </summary>
    public static class Modbus
    {
        /// <summary>
        /// "01 46 00" gives { 0x01, 0x46, 0x00 }; text that is not hex pairs throws FormatException.
        /// </summary>
        public static byte[] ModbusStrToByte(string s)
        {
            string hex = s.Replace(" ", "");
            // Empty text or an odd number of digits throws before any byte is parsed.
            if (hex.Length == 0 || hex.Length % 2 != 0)
            {
                throw new FormatException("Modbus command must be pairs of hex digits");
            }
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
            {
                b[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return b;
        }

        public static string ModbusByteToStr(byte[] b, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                // Bytes become upper-case hex pairs separated by single spaces; count must not
                // exceed b.Length.
                sb.Append(i == 0 ? "" : " ").Append(b[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// CRC-16 (polynomial A001h, start FFFFh); over a frame with its CRC appended it gives 0.
        /// </summary>
        internal static ushort CRC16(byte[] b, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            return crc;
        }

        internal static byte LRC(byte[] b, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += b[i];
            }
            // Negating the sum makes the bytes plus the LRC add up to 0 modulo 256: bytes summing
            // to 71 give 185.
            return (byte)(-sum & 0xFF);
        }

        internal static byte[] AddCRC(byte[] pdu)
        {
            byte[] f = new byte[pdu.Length + 2];
            pdu.CopyTo(f, 0);
            ushort crc = CRC16(pdu, pdu.Length);
            // The CRC goes low byte first, the order Modbus RTU puts on the wire.
            f[pdu.Length] = (byte)(crc & 0xFF);
            f[pdu.Length + 1] = (byte)(crc >> 8);
            return f;
        }

        internal static byte[] AddLRC(byte[] pdu)
        {
            byte[] f = new byte[pdu.Length + 1];
            pdu.CopyTo(f, 0);
            f[pdu.Length] = LRC(pdu, pdu.Length);
            return f;
        }
    }
}
