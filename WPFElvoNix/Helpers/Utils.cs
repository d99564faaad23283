using System;
using System.Text;
using TimeZoneConverter;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix.Helpers
{
    public static class Utils
    {
        /// <summary>
        /// A Java (IANA) zone id such as "America/New_York" to the matching zone, on Windows as on
        /// other systems. An id that is missing or unknown gives UTC.
        /// </summary>
        public static TimeZoneInfo JavaTimeZoneToTimeZoneInfo(string javaTimeZone)
        {
            TimeZoneInfo timeZoneInfo;
            if (javaTimeZone != null && TZConvert.TryGetTimeZoneInfo(javaTimeZone, out timeZoneInfo))
            {
                return timeZoneInfo;
            }
            return TimeZoneInfo.Utc;
        }

        /// <summary>
        /// A stored template's bytes back to the XML text that Fmd.DeserializeXml reads.
        /// </summary>
        public static string BytesToXml(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// A store-local minute of the day as text in the customer's time format, e.g. 570 gives
        /// "9:30 AM", or "09:30" when the format is "HH:mm".
        /// </summary>
        public static string MinutesToTimeString(long minutes)
        {
            var format = NDBManager.GetInstance().DataManager.TimeFormat == "HH:mm" ? "HH:mm" : "h:mm tt";
            return DateTime.Today.AddMinutes(minutes).ToString(format);
        }
    }
}
