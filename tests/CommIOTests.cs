/*
 * Drives the terminal form and IOAPI's DCON and Modbus command paths against the modules expected
 * on port 2, checking replies and error codes. The codes index Var.ErrorCodeStr: 1 port not open,
 * 4 timeout, 12 invalid command, 13 Modbus exception. The classes in the stand collection share
 * the port and static state, so xUnit runs them one at a time. Each test closes port 2 with
 * uart_Close when it ends. The last test checks that TLog appends lines to a log file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DCON_Utility;
using LANNOTRA;
using Xunit;

[Collection("stand")]
public class CommIOTests
{
    /// <summary>
    /// Sets the address, checksum and protocol codes with a timeout of 150 and opens port 2 at the
    /// given baud with 8 data bits, no parity and one stop bit; the baud goes to the port only, not
    /// into the CIO.
    /// </summary>
    private static CIO Line(short address, int baud, short checksum, short protocol)
    {
        CIO io = new CIO();
        io.netAddress = address;
        io.useChecksum = checksum;
        io.useProtocol = protocol;
        io.useTimeout = 150;
        Assert.Equal(0, IOAPI.uart_Open(2, baud, 8, (byte)LANNOTRA.Parity.None, (byte)LANNOTRA.StopBits.One));
        return io;
    }

    private static short Dcon(CIO io, string cmd, out string rec)
    {
        short readCnt = 0, wT = 0;
        rec = string.Empty;
        return IOAPI.doDCONCmd(io, new CmdDebug(""), ref readCnt, cmd, ref rec, ref wT);
    }

    /// <summary>
    /// Turns the space-separated hex text into bytes, sends them, and turns the first readCnt reply
    /// bytes back into hex text.
    /// </summary>
    private static short Modbus(CIO io, string cmd, out string rec)
    {
        short readCnt = 0, wT = 0;
        byte[] b = LANNOTRA.Modbus.ModbusStrToByte(cmd), r = new byte[256];
        short err = IOAPI.doModbusCmd(io, new CmdDebug(""), (short)b.Length, b, ref readCnt, r, ref wT);
        rec = LANNOTRA.Modbus.ModbusByteToStr(r, readCnt);
        return err;
    }

    [Fact]
    public void TerminalSendsTheTypedCommandAndShowsTheReply()
    {
        Utility.Init();
        Utility.sOption.portNumber = 2;
        frmTerminal t = new frmTerminal();
        t.Show();
        Application.DoEvents();
        // The saved port is shown even when the system does not list it, as sends go there.
        Assert.Equal("COM2", ((ComboBox)Stand.Field(t, "cboComport")).Text);
        // A timeout that is not a number is reported and nothing is sent.
        TextBox timeout = (TextBox)Stand.Field(t, "txtTimeout");
        // The valid timeout is kept so it can be restored for the real send below.
        string ms = timeout.Text;
        timeout.Text = "x";
        ((TextBox)Stand.Field(t, "txtCmd")).Text = "$01M";
        List<string> errors = new List<string>();
        EventCenter.ExceptionHandler note = (message, source) => errors.Add(message);
        EventCenter.ExceptionEvent += note;
        Stand.Answering(() => Stand.Call(t, "btnSendCmd_Click", null, EventArgs.Empty), DialogResult.OK, DialogResult.OK);
        EventCenter.ExceptionEvent -= note;
        Assert.Equal(new[] { "Timeout Format Error" }, errors);
        Assert.Empty(((ListBox)Stand.Field(t, "lstCmd")).Items);
        timeout.Text = ms;
        ((TextBox)Stand.Field(t, "txtAA")).Text = "7";
        ((ComboBox)Stand.Field(t, "cboDefault")).SelectedIndex = 1;
        // Choosing the second preset with address 7 builds $07F, with the address written as two
        // hex digits.
        Assert.Equal("$07F", ((TextBox)Stand.Field(t, "txtCmd")).Text);
        ((ComboBox)Stand.Field(t, "cboBaudrate")).SelectedItem = "9600";
        ((ComboBox)Stand.Field(t, "cboParity")).SelectedIndex = 2;
        Stand.Call(t, "btnSendCmd_Click", null, EventArgs.Empty);
        Assert.Equal("!07A2.02", ((TextBox)Stand.Field(t, "txtRec")).Text);
        ListBox events = (ListBox)Stand.Field(t, "lstEvent");
        Assert.Equal(new object[] { "Send==>$07F", "Receive==>!07A2.02" }, events.Items.Cast<object>().ToArray());
        t.Close();
        t.Dispose();
        // A closed terminal no longer receives the library's events.
        string rec;
        // After Dispose, a library send must not add lines to the closed form's event list, which
        // stays at its two entries.
        Dcon(Line(1, 9600, 0, 0), "$01M", out rec);
        IOAPI.uart_Close(2);
        Assert.Equal(2, events.Items.Count);
    }

    [Fact]
    public void DconRepliesComeWithoutChecksumAndErrorsHaveTheirCodes()
    {
        string rec;
        Assert.Equal(0, Dcon(Line(1, 9600, 0, 0), "$01M", out rec));
        Assert.Equal("!01AI-8", rec);
        // Address 5 answers only when checksum is on, so the same command without checksum times
        // out with 4.
        Assert.Equal(0, Dcon(Line(5, 115200, 1, 0), "$05F", out rec));
        Assert.Equal("!05B2.00", rec);
        Assert.Equal(4, Dcon(Line(5, 115200, 0, 0), "$05F", out rec));
        // An unknown command returns 12, and the module's ?01 reply is still kept in rec.
        Assert.Equal(12, Dcon(Line(1, 9600, 0, 0), "$01Z", out rec));
        Assert.Equal("?01", rec);
        // Nothing answers at address 2, so the result is a timeout.
        Assert.Equal(4, Dcon(Line(2, 9600, 0, 0), "$02M", out rec));
        IOAPI.uart_Close(2);
        // Once the port is closed, a send returns 1.
        Assert.Equal(1, Dcon(new CIO(), "$01M", out rec));
    }

    [Fact]
    public void ModbusRtuAndAsciiFramesCarryTheirChecksAndExceptions()
    {
        string rec;
        Assert.Equal(0, Modbus(Line(3, 9600, 0, 1), "03 46 00", out rec));
        Assert.Equal("03 46 00 52 4C 59 2D 36", rec);
        // Sub-function 10 brings an exception reply: the function code with its high bit set (0x46
        // | 0x80 = 0xC6) and exception code 01, reported as error 13.
        Assert.Equal(13, Modbus(Line(3, 9600, 0, 1), "03 46 10", out rec));
        Assert.Equal("03 C6 01", rec);
        // Protocol 3 selects Modbus ASCII; address 8 answers in ASCII, while address 3, which
        // answered in RTU, times out.
        Assert.Equal(0, Modbus(Line(8, 9600, 0, 3), "08 46 20", out rec));
        Assert.Equal("08 46 20 44 31 2E 30 30", rec);
        Assert.Equal(4, Modbus(Line(3, 9600, 0, 3), "03 46 00", out rec));
        // Both a half byte and a non-hex digit make ModbusStrToByte throw FormatException.
        Assert.Throws<FormatException>(() => LANNOTRA.Modbus.ModbusStrToByte("01 4"));
        Assert.Throws<FormatException>(() => LANNOTRA.Modbus.ModbusStrToByte("01 G6"));
        IOAPI.uart_Close(2);
    }

    [Fact]
    public void SavedTerminalResultsAreAppendedToTheLog()
    {
        // TLog appends to Log\<name>.log under the application path; deleting the file first makes
        // the two lines the whole file.
        string log = System.IO.Path.Combine(Platform.GetAppPath(), "Log", "Test_Log.log");
        System.IO.File.Delete(log);
        Document.TLog("Test_Log", "a");
        Document.TLog("Test_Log", "b");
        Assert.Equal(new[] { "a", "b" }, System.IO.File.ReadAllLines(log));
    }
}
