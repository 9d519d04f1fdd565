/*
 * Replays saved configuration commands slot by slot over the backplane port. For each slot that
 * Document.configArr holds, it selects the slot, opens the port and checks the module name with
 * $00M, and only then sends that slot's commands. It records one reply and one code per command.
 * Subscribers to AutoConfigEvent hear once, after every slot is done.
 */
using System;
namespace LANNOTRA
{
    /// <summary>
    /// Writes a saved slot configuration to the modules on the backplane.
    /// </summary>
    public static class AutoConfig
    {
        public delegate void AutoConfigEventHandler();
        public static event AutoConfigEventHandler AutoConfigEvent;

        /// <summary>
        /// Loads file's slots and sends each configured slot's commands to the module there, if it
        /// is the configured one; replies, codes and slot status are kept in Document.configArr.
        /// </summary>
        public static void DoAutoConfiguration(string file)
        {
            Document.LoadAutoConfigCmd(file);
            short port = Utility.BackPlanePort();
            for (int slot = 0; slot < Document.configArr.Length; slot++)
            {
                ConfigData c = Document.configArr[slot];
                if (c == null)
                {
                    continue;
                }
                // Cleared first, so that DebugRec and CmdExecuteStatus end with exactly one entry
                // per ConfigCmd entry, in the same order.
                c.DebugRec.Clear();
                c.CmdExecuteStatus.Clear();
                Platform.ChangeToSlot((byte)slot);
                CIO io = new CIO();
                io.usePort = port;
                io.slotLocate = (short)slot;
                // A baud rate code, the same one SearchBackPlane uses; data bits, parity and stop
                // bits keep the CIO defaults.
                io.useBaudrate = 10;
                IOAPI.uart_Open(port, Var.BaudRateSelection[io.useBaudrate], io.useDataBit, io.useParity, io.useStopBit);
                CmdDebug p = new CmdDebug("");
                short readCnt = 0, wT = 0;
                string rec = string.Empty;
                // A failed exchange, a reply shorter than three characters, or a name after the
                // first three characters that differs from ModuleID marks the slot 2.
                if (IOAPI.doDCONCmd(io, p, ref readCnt, "$00M", ref rec, ref wT) != 0 || rec.Length < 3 || rec.Substring(3) != c.ModuleID)
                {
                    c.SlotStatus = 2;
                    // Nothing is sent here; each command gets the name reply and code −1, so the
                    // lists keep their length.
                    foreach (object cmd in c.ConfigCmd)
                    {
                        c.DebugRec.Add(rec);
                        c.CmdExecuteStatus.Add((short)-1);
                    }
                }
                else
                {
                    c.SlotStatus = 0;
                    foreach (string cmd in c.ConfigCmd)
                    {
                        short err = IOAPI.doDCONCmd(io, p, ref readCnt, cmd, ref rec, ref wT);
                        c.DebugRec.Add(rec);
                        c.CmdExecuteStatus.Add(err);
                        // A failing command sets status 1, but later commands are still sent.
                        if (err != 0) c.SlotStatus = 1;
                    }
                }
                IOAPI.uart_Close(port);
            }
            if (AutoConfigEvent != null) AutoConfigEvent();
        }
    }
}
