using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
namespace LANNOTRA
{
    /// <summary>
    /// One backplane slot's offline configuration and, after AutoConfig, its results.
    /// </summary>
    public class ConfigData
    {
        public string ModuleID = string.Empty;
        public ArrayList ConfigCmd = new ArrayList();
        public ArrayList ConfigDescrName = new ArrayList();
        public ArrayList ConfigDescr = new ArrayList();
        public ArrayList DebugRec = new ArrayList();
        public ArrayList CmdExecuteStatus = new ArrayList();
        /// <summary>
        /// 0: every command succeeded; 1: a command failed; 2: another module answers in the slot.
        /// </summary>
        public short SlotStatus;
    }

    /// <summary>
    /// The files of the library: search options, logs, module data and slot configurations,
    /// all in Platform.GetAppPath().
    /// </summary>
    public static class Document
    {
        public delegate void OfflineConfigEventHandler();
        public static event OfflineConfigEventHandler OfflineConfigEvent;
        /// <summary>
        /// One entry per backplane slot; null where a slot has nothing configured.
        /// </summary>
        public static ConfigData[] configArr = new ConfigData[8];
        private const string searchOptionFile = "SearchOption.ini";

        public static void RaiseOfflineConfig()
        {
            if (OfflineConfigEvent != null) OfflineConfigEvent();
        }

        public static void SaveSearchOption()
        {
            SearchComportOption o = Utility.sOption;
            List<string> baud = new List<string>();
            for (int i = 0; i < o.useBaudrate.Length; i++)
            {
                if (o.useBaudrate[i]) baud.Add(i.ToString());
            }
            File.WriteAllLines(Path.Combine(Platform.GetAppPath(), searchOptionFile), new string[] {
                "PortNumber=" + o.portNumber, "StartAddress=" + o.startAddress, "EndAddress=" + o.endAddress,
                "Timeout=" + o.useTimeout, "N81=" + o.useN81, "N82=" + o.useN82, "Even=" + o.useEven,
                "Odd=" + o.useOdd, "Baudrate=" + string.Join(",", baud.ToArray()), "NoChecksum=" + o.useNoChecksum,
                "Checksum=" + o.useChecksum, "DCON=" + o.useDCON, "ModbusRTU=" + o.useModbusRTU });
        }

        /// <summary>
        /// The saved search options, or the defaults when there is no file.
        /// </summary>
        internal static SearchComportOption LoadSearchOption()
        {
            SearchComportOption o = new SearchComportOption();
            string file = Path.Combine(Platform.GetAppPath(), searchOptionFile);
            if (!File.Exists(file))
            {
                return o;
            }
            Dictionary<string, string> v = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) v[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            o.portNumber = Convert.ToInt16(v["PortNumber"]);
            o.startAddress = Convert.ToInt16(v["StartAddress"]);
            o.endAddress = Convert.ToInt16(v["EndAddress"]);
            o.useTimeout = Convert.ToInt16(v["Timeout"]);
            o.useN81 = Convert.ToBoolean(v["N81"]);
            o.useN82 = Convert.ToBoolean(v["N82"]);
            o.useEven = Convert.ToBoolean(v["Even"]);
            o.useOdd = Convert.ToBoolean(v["Odd"]);
            o.useBaudrate = new bool[Var.BaudRateSelection.Length];
            foreach (string code in v["Baudrate"].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                o.useBaudrate[Convert.ToInt32(code)] = true;
            }
            o.useNoChecksum = Convert.ToBoolean(v["NoChecksum"]);
            o.useChecksum = Convert.ToBoolean(v["Checksum"]);
            o.useDCON = Convert.ToBoolean(v["DCON"]);
            o.useModbusRTU = Convert.ToBoolean(v["ModbusRTU"]);
            return o;
        }

        /// <summary>
        /// Appends line to Log\name.log under the application folder.
        /// </summary>
        public static void TLog(string name, string line)
        {
            string dir = Path.Combine(Platform.GetAppPath(), "Log");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, name + ".log"), line + Environment.NewLine);
        }

        /// <summary>
        /// Fills ids with the module IDs of the module data file.
        /// </summary>
        /// <returns>false when the file cannot be read</returns>
        public static bool LoadModuleList(string[] ids, ref int count)
        {
            try
            {
                count = 0;
                foreach (var m in IOModule.ReadData())
                {
                    if (count < ids.Length) ids[count++] = m.Key;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the configuration library, description and the line settings that the module
        /// data file gives for id; values the file does not give stay as they are.
        /// </summary>
        public static void LoadModuleINI(string id, ref CIO cio)
        {
            Dictionary<string, string> m = IOModule.Find(id);
            if (m == null)
            {
                return;
            }
            string v;
            if (m.TryGetValue("DLL", out v)) cio.module.moduleDLL = v;
            if (m.TryGetValue("Descr", out v)) cio.module.ioDescr = v;
            if (m.TryGetValue("Protocol", out v)) cio.useProtocol = Convert.ToInt16(v);
            if (m.TryGetValue("Baudrate", out v)) cio.useBaudrate = Convert.ToInt32(v);
            if (m.TryGetValue("Checksum", out v)) cio.useChecksum = Convert.ToInt16(v);
            if (m.TryGetValue("Timeout", out v)) cio.useTimeout = Convert.ToInt16(v);
            if (m.TryGetValue("Format", out v))
            {
                Utility.SetFormat(cio, Convert.ToInt32(v));
            }
        }

        /// <summary>
        /// Writes every configured slot to file in the application folder.
        /// </summary>
        public static void SaveSlotAutoConfigCmd(string file)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < configArr.Length; i++)
            {
                ConfigData c = configArr[i];
                if (c == null) continue;
                lines.Add("[Slot" + i + "]");
                lines.Add("ID=" + c.ModuleID);
                for (int j = 0; j < c.ConfigDescrName.Count; j++)
                {
                    lines.Add("Descr=" + c.ConfigDescrName[j] + "=" + c.ConfigDescr[j]);
                }
                foreach (string cmd in c.ConfigCmd)
                {
                    lines.Add("Cmd=" + cmd);
                }
            }
            File.WriteAllLines(Path.Combine(Platform.GetAppPath(), file), lines.ToArray());
        }

        /// <summary>
        /// Reads file back into configArr and raises OfflineConfigEvent; loads nothing when there
        /// is no file.
        /// </summary>
        public static void LoadAutoConfigCmd(string file)
        {
            file = Path.Combine(Platform.GetAppPath(), file);
            if (!File.Exists(file))
            {
                return;
            }
            configArr = new ConfigData[8];
            ConfigData c = null;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("[Slot"))
                {
                    c = configArr[Convert.ToInt32(line.Substring(5, line.Length - 6))] = new ConfigData();
                }
                else if (c != null && eq > 0)
                {
                    string key = line.Substring(0, eq), value = line.Substring(eq + 1);
                    if (key == "ID") c.ModuleID = value;
                    if (key == "Cmd") c.ConfigCmd.Add(value);
                    if (key == "Descr")
                    {
                        c.ConfigDescrName.Add(value.Substring(0, Math.Max(value.IndexOf('='), 0)));
                        c.ConfigDescr.Add(value.Substring(value.IndexOf('=') + 1));
                    }
                }
            }
            RaiseOfflineConfig();
        }
    }
}
