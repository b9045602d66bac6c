using System;
using System.Runtime.InteropServices;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 把本机时间设为云端服务器时间（Windows 的 SetLocalTime）。
    /// 其他系统上调用失败并抛出，由调用方按失败处理。
    /// </summary>
    public static class SyncTime
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        public static void UpdateTime(DateTime time)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            st.wYear = (ushort)time.Year;
            st.wMonth = (ushort)time.Month;
            st.wDayOfWeek = (ushort)time.DayOfWeek;
            st.wDay = (ushort)time.Day;
            st.wHour = (ushort)time.Hour;
            st.wMinute = (ushort)time.Minute;
            st.wSecond = (ushort)time.Second;
            st.wMilliseconds = (ushort)time.Millisecond;
            if (!SetLocalTime(ref st))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
