using System;
using System.Runtime.InteropServices;
using System.Reflection;
namespace LANNOTRA
{
    public enum OSType
    {
        /// <summary>
        /// Explicit zero anchors the numbering; the following members take 1, 2, 3, which
        /// GetPlatForm's documented return codes depend on.
        /// </summary>
        PC = 0,
        CE5,
        CE6,
        XPE,
        /// <summary>
        /// The forms name the platforms by their CPU: PXA270 runs CE5, PXA720 runs CE6.
        /// </summary>
        PXA270 = CE5,
        PXA720 = CE6,
        XP = XPE
    };
    public static class Platform
    {
        /// <summary>
        /// Fixed at compile time to CE6, so GetPlatForm never queries the running system; this
        /// build matches the CE6 native library named below.
        /// </summary>
        private const int OSID = (int)OSType.CE6;
        const String lib = "CE6_PlatFormBase.dll";
        [DllImport(lib, EntryPoint = "QueryCounter")]
        private static extern int QueryCounter(ref Int64 count);
        [DllImport(lib, EntryPoint = "QueryFrequency")]
        private static extern int QueryFrequency(ref Int64 frequency);
        [DllImport(lib, EntryPoint = "ChangeSlot")]
        private static extern void ChangeSlot(byte slot);
        [DllImport(lib, EntryPoint = "GetMCUSlotCount")]
        private static extern Int32 GetMCUSlotCount();
        /// <summary>
        /// 取的PlatForm DLL 的版本號
        /// </summary>
        /// <returns>版本號字串</returns>
        public static String GetVersion()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            AssemblyName an = a.GetName();
            // Reports this assembly's own version, not the native library's.
            return an.Version.ToString();
        }
        /// <summary>
        /// 取的目前執行檔所在路徑
        /// </summary>
        /// <returns>完整絕對路徑, ex: \hd\users\ 或者 \Program Files\CEStudio1\sample1</returns>
        public static String GetAppPath()
        {
            // CodeBase is the URI of this library's assembly, not necessarily the main
            // executable's, so the result is the folder holding this assembly.
            String str = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath;
            return System.IO.Path.GetDirectoryName(str);
        }
        /// <summary>
        /// 查詢作業系統類型
        /// </summary>
        /// <returns>0:PC; 1:WinCE5.0; 2:WinCE6.0; 3:XPE</returns>
        public static int GetPlatForm()
        {
            return OSID;
        }
        /// <summary>
        /// 切換MCU 的I/O 模組插槽
        /// </summary>
        /// <param name="slot">插槽號(1~8)</param>
        public static void ChangeToSlot(byte slot)
        {
            // The slot byte passes straight to the native call without any range check against
            // 1..8 or GetSlotCount.
            ChangeSlot(slot);
        }
        /// <summary>
        /// 取得主從架構中可用的插槽數量
        /// </summary>
        /// <returns>回傳插槽數量</returns>
        public static int GetSlotCount()
        {
            return GetMCUSlotCount();
        }
        /// <summary>
        /// 查詢CPU時間計數器 (Queries the current value of the high-resolution performance counter.)
        /// </summary>
        /// <param name="count">返回值 time tick, 建議用Int64 型態</param>
        /// <returns>1:成功; 0:失敗</returns>
        public static int QueryPerformanceCounter(ref Int64 count)
        {
            // count is only meaningful when the return is 1; divide tick differences by
            // QueryPerformanceFrequency's value to get seconds.
            return QueryCounter(ref count);
        }
        /// <summary>
        /// 查詢計數器時脈 (Queries the frequency of the high-resolution performance counter.)
        /// </summary>
        /// <param name="frequency">返回值 time tick freqency, 建議用Int64 型態</param>
        /// <returns>1:成功; 0:失敗</returns>
        public static int QueryPerformanceFrequency(ref Int64 frequency)
        {
            return QueryFrequency(ref frequency);
        }
    }
}
