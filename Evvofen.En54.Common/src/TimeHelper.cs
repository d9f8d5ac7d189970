/*
 * Changes Windows clock, time zone and NTP settings. The clock setters copy DateTime fields into a
 * native SYSTEMTIME and call kernel32. SetTimeZone finds a .NET TimeZoneInfo by id and converts
 * its base offset and current daylight rule into a DYNAMIC_TIME_ZONE_INFORMATION. It then briefly
 * enables SeTimeZonePrivilege on the process token around the native call. The NTP methods start
 * the w32tm tool with fixed arguments, and only GetNTPServer reads its output.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using Microsoft.Win32;
using System.Management;

namespace Evvofen.En54.Common
{
    public static class TimeHelper
    {
        /// <summary>
        /// The two token rights are OR-ed into the access mask for OpenProcessToken, and
        /// SE_PRIVILEGE_ENABLED is the attribute value that turns a privilege on.
        /// </summary>
        const int TOKEN_QUERY = 0x00000008;
        const int TOKEN_ADJUST_PRIVILEGES = 0X00000020;
        const UInt32 SE_PRIVILEGE_ENABLED = 0x00000002;

        //For setting the time
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetLocalTime([In] ref SYSTEMTIME lpSystemTime);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool SetSystemTime([In] ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// SetLastError is true so that SetTimeZone can read the failure code through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetDynamicTimeZoneInformation([In] ref DYNAMIC_TIME_ZONE_INFORMATION lpTimeZoneInformation);

        [DllImport("kernel32.dll")]
        static extern uint GetDynamicTimeZoneInformation(
            [Out] DYNAMIC_TIME_ZONE_INFORMATION pTimeZoneInformation);

        //These are needed to grant SetTimeZonePrivilege
        [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        static extern Int32 GetCurrentProcess();

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenProcessToken(IntPtr ProcessHandle, UInt32 DesiredAccess,
            out IntPtr TokenHandle);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        static extern bool AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges,
            ref TOKEN_PRIVILEGES NewState,
            UInt32 BufferLengthInBytes,
            IntPtr PreviousState,
            IntPtr ReturnLengthInBytes);

        /// <summary>
        /// A null system name looks up the privilege on the local machine and fills the LUID passed
        /// by ref.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        static extern bool LookupPrivilegeValue(string lpSystemName, string lpName,
            [MarshalAs(UnmanagedType.Struct)] ref LUID lpLuid);

        #region Structs

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct TIME_ZONE_INFORMATION
        {
            public int Bias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string StandardName;

            public SYSTEMTIME StandardDate;
            public int StandardBias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DaylightName;

            public SYSTEMTIME DaylightDate;
            public int DaylightBias;
        }

        /// <summary>
        /// The sequential Unicode layout and the fixed inline string sizes (32, 32 and 128 chars)
        /// make the struct marshal with the same shape as the native one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DYNAMIC_TIME_ZONE_INFORMATION
        {
            public int Bias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string StandardName;

            public SYSTEMTIME StandardDate;
            public int StandardBias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DaylightName;

            public SYSTEMTIME DaylightDate;
            public int DaylightBias;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string TimeZoneKeyName;

            public bool DynamicDaylightTimeDisabled;  
        }

        /// <summary>
        /// In the time zone structs this holds a transition rule rather than an instant; see
        /// SetTimeZone for how wDay and wDayOfWeek are filled.
        /// </summary>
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

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct TOKEN_PRIVILEGES
        {
            /// <summary>
            /// Set to 1 because the struct holds exactly one LUID_AND_ATTRIBUTES inline.
            /// </summary>
            internal UInt32 PrivilegeCount;

            internal LUID_AND_ATTRIBUTES Privilege;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct LUID
        {
            internal UInt32 LowPart;

            internal UInt32 HighPart;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct LUID_AND_ATTRIBUTES
        {
            internal LUID Luid;

            internal UInt32 Attributes;
        }

        #endregion

        /// <summary>
        /// wDayOfWeek is left 0, and the fields are passed as local wall-clock values. Returns the
        /// native result, which is false when the clock was not changed.
        /// </summary>
        public static bool SetLocalTime(DateTime time)
        {
            var systime = new SYSTEMTIME()
            {
                wYear = (ushort)time.Year,
                wMonth = (ushort)time.Month,
                wDay = (ushort)time.Day,
                wHour = (ushort)time.Hour,
                wMinute = (ushort)time.Minute,
                wSecond = (ushort)time.Second,
                wMilliseconds = (ushort)time.Millisecond
            };
            return SetLocalTime(ref systime);
        }
        /// <summary>
        /// The DateTime fields are copied as-is without converting by Kind, and the native call
        /// treats them as UTC, so callers pass a UTC value.
        /// </summary>
        public static bool SetSystemTime(DateTime time)
        {
            var systime = new SYSTEMTIME()
            {
                wYear = (ushort)time.Year,
                wMonth = (ushort)time.Month,
                wDay = (ushort)time.Day,
                wHour = (ushort)time.Hour,
                wMinute = (ushort)time.Minute,
                wSecond = (ushort)time.Second,
                wMilliseconds = (ushort)time.Millisecond
            };
            return SetSystemTime(ref systime);
        }

        /// <summary>
        /// Opens the current process token, resolves the LUID of SeTimeZonePrivilege, and applies a
        /// one-entry TOKEN_PRIVILEGES whose attributes enable or clear that privilege.
        /// </summary>
        private static void
         EnableDisableSetTimeZonePrivilege(bool enable)
        {
            IntPtr hToken = IntPtr.Zero;

            TOKEN_PRIVILEGES TP = new TOKEN_PRIVILEGES();
            LUID TheLUID = new LUID();

            OpenProcessToken(
            Process.GetCurrentProcess().Handle,
            TOKEN_QUERY | TOKEN_ADJUST_PRIVILEGES,
            out hToken);

            LookupPrivilegeValue(null, "SeTimeZonePrivilege",
            ref TheLUID);

            TP.PrivilegeCount = 1;

            LUID_AND_ATTRIBUTES luidAndAttributes = new LUID_AND_ATTRIBUTES();

            // When enable is false, Attributes stays 0, so AdjustTokenPrivileges turns the
            // privilege off again.
            if (enable)
                luidAndAttributes.Attributes = SE_PRIVILEGE_ENABLED;
            luidAndAttributes.Luid = TheLUID;

            TP.Privilege = luidAndAttributes;

            AdjustTokenPrivileges(hToken, false, ref TP,
            UInt32.Parse("1024"),
            IntPtr.Zero,
            IntPtr.Zero);
        }

        /// <summary>
        /// First throws InvalidOperationException when no system zone has exactly this id.
        /// SingleOrDefault throws if more than one adjustment rule covers DateTime.Now.
        /// </summary>
        public static void SetTimeZone(string id, bool useDst)
        {
            TimeZoneInfo tz = TimeZoneInfo.GetSystemTimeZones().First(t => t.Id == id);
            DYNAMIC_TIME_ZONE_INFORMATION info = new DYNAMIC_TIME_ZONE_INFORMATION();

            TimeZoneInfo.AdjustmentRule adjustment = null;

            Int32 start_day = 0;
            Int32 start_dayOfWeek = 0;
            Int32 start_hour = 0;
            Int32 start_month = 0;

            Int32 end_day = 0;
            Int32 end_dayOfWeek = 0;
            Int32 end_hour = 0;
            Int32 end_month = 0;

            // The transition fields stay zero when DST is off or no rule covers now. A zero wMonth
            // in both SYSTEMTIMEs tells Windows there are no daylight transitions.
            if (useDst)
            {
                var rules = tz.GetAdjustmentRules();
                if (rules.Length > 0)
                {
                    adjustment = rules.SingleOrDefault(ar => ar.DateStart <= DateTime.Now && DateTime.Now <= ar.DateEnd);
                }
                if (adjustment != null)
                {
                    var transitionStart = adjustment.DaylightTransitionStart;
                    var transitionEnd = adjustment.DaylightTransitionEnd;
                    // A fixed-date rule gives a day of month and a day-of-week of -1, which
                    // becomes 65535 after the ushort cast. A floating rule gives a week ordinal
                    // and a DayOfWeek. For example, the second Sunday of March at 2:00 gives day
                    // 2, dayOfWeek 0, month 3 and hour 2. Minutes of the transition time are
                    // dropped.
                    start_day = transitionStart.IsFixedDateRule ? transitionStart.Day : transitionStart.Week;
                    start_dayOfWeek = (int)(transitionStart.IsFixedDateRule ? (DayOfWeek)(-1) : transitionStart.DayOfWeek);
                    start_hour = transitionStart.TimeOfDay.Hour;
                    start_month = transitionStart.Month;
                    end_day = transitionEnd.IsFixedDateRule ? transitionEnd.Day : transitionEnd.Week;
                    end_dayOfWeek = (int)(transitionEnd.IsFixedDateRule ? (DayOfWeek)(-1) : transitionEnd.DayOfWeek);
                    end_hour = transitionEnd.TimeOfDay.Hour;
                    end_month = transitionEnd.Month;
                }
            }

            // Win32 bias is UTC minus local in minutes, so the offset is negated: UTC+01:00 gives
            // 60 minutes and Bias -60.
            info.Bias = Convert.ToInt32(-tz.BaseUtcOffset.TotalMinutes);
            // A one-hour DaylightDelta gives -60. -60 is also used when DST is requested but no
            // rule covers now, and 0 is used when DST is off.
            info.DaylightBias = useDst ? (adjustment != null ? Convert.ToInt32(-adjustment.DaylightDelta.TotalMinutes) : -60) : 0;
            info.DaylightDate =  new SYSTEMTIME() { wDay = (ushort)start_day, wDayOfWeek = (ushort)start_dayOfWeek, wHour = (ushort)start_hour, wMonth = (ushort)start_month};
            info.DaylightName = tz.DaylightName;
            info.StandardBias = 0;
            info.StandardDate = new SYSTEMTIME() { wDay = (ushort)end_day, wDayOfWeek = (ushort)end_dayOfWeek, wHour = (ushort)end_hour, wMonth = (ushort)end_month};
            info.StandardName = tz.StandardName;
            // On Windows, TimeZoneInfo ids are the registry key names that this field expects.
            info.TimeZoneKeyName = tz.Id;
            info.DynamicDaylightTimeDisabled = !useDst;
            // The last error is captured right after SetDynamicTimeZoneInformation, before the
            // second privilege call makes native calls that could overwrite it. The privilege is
            // dropped before the exception is thrown.
            EnableDisableSetTimeZonePrivilege(true);
            bool succeeded = SetDynamicTimeZoneInformation(ref info);
            Win32Exception exception = new Win32Exception(Marshal.GetLastWin32Error());
            EnableDisableSetTimeZonePrivilege(false);
            if (!succeeded)
                throw exception;
        }

        /// <summary>
        /// Plain data holder; UsesDst is kept as a string.
        /// </summary>
        public struct TimeZone
        {
            public string Id;
            public string DisplayName;
            public string UsesDst;
        }

        /// <summary>
        /// A null name becomes empty, and double quotes are removed so the list can be wrapped in
        /// quotes inside the argument. For example, x"y becomes /manualpeerlist:"xy". Neither
        /// process is waited on.
        /// </summary>
        public static void SetNTPServer(string serverName)
        {
            string peerList = (serverName ?? "").Replace("\"", "");
            // /syncfromflags:manual makes the time service sync from the given peer list, and
            // /update tells the running service to reload the configuration.
            new Process()
            {
                StartInfo = {
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    FileName = "w32tm",
                    Arguments = "/config /manualpeerlist:\"" + peerList + "\" /update /syncfromflags:manual"
                }
            }.Start();
            // Asks for an immediate resync; /nowait returns without waiting for it to finish.
            new Process()
            {
                StartInfo = {
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    FileName = "w32tm",
                    Arguments = "/resync /nowait"
                }
            }.Start();
        }

        /// <summary>
        /// Sets the sync source flags to none and updates the service, without waiting for w32tm to
        /// exit.
        /// </summary>
        public static void TurnOffNTPServer()
        {
            new Process()
            {
                StartInfo = {
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    FileName = "w32tm",
                    Arguments = "/config /update /syncfromflags:NO"
                }
            }.Start();
        }

        /// <summary>
        /// Removes a single trailing occurrence of the suffix: ("abc,x", ",x") gives "abc". A null
        /// argument or a missing suffix returns the input unchanged.
        /// </summary>
        private static string TrimEnd(this string input, string suffixToRemove)
        {
            if (input != null && suffixToRemove != null && input.EndsWith(suffixToRemove))
            {
                return input.Substring(0, input.Length - suffixToRemove.Length);
            }
            return input;
        }

        /// <summary>
        /// ReadToEnd blocks until w32tm closes its output.
        /// </summary>
        public static String GetNTPServer()
        {

            var process = new Process()
            {
                StartInfo = {
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    FileName = "w32tm",
                    Arguments = "/query /source"
                }
            };

            process.Start();
            string textResult = process.StandardOutput.ReadToEnd().Trim();

            // Output ending in that parenthesised code, or exactly "Local CMOS Clock", means there
            // is no network source, so an empty string is returned.
            if (textResult.EndsWith("(0x80070426)") || textResult == "Local CMOS Clock")
            {
                return "";
            }
            else
            {
                // Keeps the text before the first comma, so "host,extra" yields "host", and output
                // with no comma is returned whole.
                return textResult.Split(',')[0];
            }
        }
    }
}
