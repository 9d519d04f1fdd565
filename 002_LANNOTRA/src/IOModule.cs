using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
namespace LANNOTRA
{
    /// <summary>
    /// A module's identity; the supported modules are listed in IOModule.ini beside the library.
    /// </summary>
    public class IOModule
    {
        public string ID = string.Empty;
        public string ioDescr = string.Empty;
        public string moduleDLL = string.Empty;
        public string Firmware = string.Empty;

        public static String GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Reads IOModule.ini: each [ID] section with its key=value lines, in file order.
        /// </summary>
        internal static List<KeyValuePair<string, Dictionary<string, string>>> ReadData()
        {
            var modules = new List<KeyValuePair<string, Dictionary<string, string>>>();
            Dictionary<string, string> keys = null;
            foreach (string raw in File.ReadAllLines(Path.Combine(Platform.GetAppPath(), "IOModule.ini")))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    keys = new Dictionary<string, string>();
                    modules.Add(new KeyValuePair<string, Dictionary<string, string>>(line.Substring(1, line.Length - 2), keys));
                }
                else if (keys != null && line.IndexOf('=') > 0 && !line.StartsWith(";"))
                {
                    keys[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return modules;
        }

        /// <summary>
        /// The keys of one module ID, or null when the file does not list it.
        /// </summary>
        internal static Dictionary<string, string> Find(string id)
        {
            foreach (var m in ReadData())
            {
                if (m.Key == id)
                {
                    return m.Value;
                }
            }
            return null;
        }
    }
}
