/*
 * Holds one set of labor law settings as read from JSON. Each private field is bound by its key,
 * so the public property names can differ in casing, such as Ot for the OT keys. Most settings
 * come as an enable flag with a numeric limit beside it, and nothing here ties the two together:
 * the number is returned even when its flag is false, so readers must check the flag themselves.
 * Missing keys leave numbers at 0 and flags at false.
 */
using Newtonsoft.Json;
using System;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonCustomerAppSiteLaborLaws
    {
        [JsonProperty("primaryKey")]
        private long primaryKey;
        /// <summary>
        /// The daily and weekly OT and DT limits are four separate longs. Each one is switched by
        /// its own flag further down: isDailyOTEnabled, isWeeklyOTEnabled, isDailyDTEnabled and
        /// isWeeklyDTEnabled.
        /// </summary>
        [JsonProperty("dailyHrsPriorToOT")]
        private long dailyHrsPriorToOT;
        [JsonProperty("weeklyHrsPriorToOT")]
        private long weeklyHrsPriorToOT;
        [JsonProperty("dailyHrsPriorToDT")]
        private long dailyHrsPriorToDT;
        [JsonProperty("isEnableMinWageValdtn")]
        private bool isEnableMinWageValdtn;
        [JsonProperty("maxHrsPerWeek")]
        private long maxHrsPerWeek;
        [JsonProperty("weeklyHrsPriorToDT")]
        private long weeklyHrsPriorToDT;
        /// <summary>
        /// isRestBreakEnabled has no length field in this class, unlike the meal break pair.
        /// </summary>
        [JsonProperty("isRestBreakEnabled")]
        private bool isRestBreakEnabled;
        /// <summary>
        /// Stored as a long, unlike the int minWage on the site object. isEnableMinWageValdtn is
        /// its separate flag.
        /// </summary>
        [JsonProperty("minWage")]
        private long minWage;
        /// <summary>
        /// Key spellings vary, with validt here and validate in validateMaxHourForMinor, and must
        /// stay exactly as the JSON sends them. This minor start check pairs with earliestStrtTime
        /// below.
        /// </summary>
        [JsonProperty("validtEarliestStrtTimeForMinor")]
        private bool validtEarliestStrtTimeForMinor;
        [JsonProperty("earliestStrtTime")]
        private long earliestStrtTime;
        /// <summary>
        /// mealBrkLength is kept even when isEnableMealBrk is false.
        /// </summary>
        [JsonProperty("mealBrkLength")]
        private long mealBrkLength;
        [JsonProperty("isEnableMealBrk")]
        private bool isEnableMealBrk;
        [JsonProperty("validateMaxHourForMinor")]
        private bool validateMaxHourForMinor;
        [JsonProperty("isDailyOTEnabled")]
        private bool isDailyOTEnabled;
        [JsonProperty("isWeeklyOTEnabled")]
        private bool isWeeklyOTEnabled;
        /// <summary>
        /// validtLatestEndTimeForMinor pairs with latestEndTime in the same way as the
        /// earliest-start pair.
        /// </summary>
        [JsonProperty("validtLatestEndTimeForMinor")]
        private bool validtLatestEndTimeForMinor;
        [JsonProperty("latestEndTime")]
        private long latestEndTime;
        [JsonProperty("isDailyDTEnabled")]
        private bool isDailyDTEnabled;
        [JsonProperty("isWeeklyDTEnabled")]
        private bool isWeeklyDTEnabled;

        public long PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public long DailyHrsPriorToOt
        {
            get { return dailyHrsPriorToOT; }
            set { dailyHrsPriorToOT = value; }
        }
        public long WeeklyHrsPriorToOt
        {
            get { return weeklyHrsPriorToOT; }
            set { weeklyHrsPriorToOT = value; }
        }
        public long DailyHrsPriorToDt
        {
            get { return dailyHrsPriorToDT; }
            set { dailyHrsPriorToDT = value; }
        }
        public bool IsEnableMinWageValdtn
        {
            get { return isEnableMinWageValdtn; }
            set { isEnableMinWageValdtn = value; }
        }
        public long MaxHrsPerWeek
        {
            get { return maxHrsPerWeek; }
            set { maxHrsPerWeek = value; }
        }
        public long WeeklyHrsPriorToDt
        {
            get { return weeklyHrsPriorToDT; }
            set { weeklyHrsPriorToDT = value; }
        }
        public bool IsRestBreakEnabled
        {
            get { return isRestBreakEnabled; }
            set { isRestBreakEnabled = value; }
        }
        public long MinWage
        {
            get { return minWage; }
            set { minWage = value; }
        }
        public bool ValidtEarliestStrtTimeForMinor
        {
            get { return validtEarliestStrtTimeForMinor; }
            set { validtEarliestStrtTimeForMinor = value; }
        }
        public long EarliestStrtTime
        {
            get { return earliestStrtTime; }
            set { earliestStrtTime = value; }
        }
        public long MealBrkLength
        {
            get { return mealBrkLength; }
            set { mealBrkLength = value; }
        }
        public bool IsEnableMealBrk
        {
            get { return isEnableMealBrk; }
            set { isEnableMealBrk = value; }
        }
        public bool ValidateMaxHourForMinor
        {
            get { return validateMaxHourForMinor; }
            set { validateMaxHourForMinor = value; }
        }
        public bool IsDailyOtEnabled
        {
            get { return isDailyOTEnabled; }
            set { isDailyOTEnabled = value; }
        }
        public bool IsWeeklyOtEnabled
        {
            get { return isWeeklyOTEnabled; }
            set { isWeeklyOTEnabled = value; }
        }
        public bool ValidtLatestEndTimeForMinor
        {
            get { return validtLatestEndTimeForMinor; }
            set { validtLatestEndTimeForMinor = value; }
        }
        public long LatestEndTime
        {
            get { return latestEndTime; }
            set { latestEndTime = value; }
        }
        public bool IsDailyDtEnabled
        {
            get { return isDailyDTEnabled; }
            set { isDailyDTEnabled = value; }
        }
        public bool IsWeeklyDtEnabled
        {
            get { return isWeeklyDTEnabled; }
            set { isWeeklyDTEnabled = value; }
        }
    }
}
