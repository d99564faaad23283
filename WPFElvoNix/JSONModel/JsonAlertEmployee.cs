/*
 * Models one employee alert record as JSON.NET reads it: private fields carry the JSON key names
 * and plain properties expose them, with lists preset to empty and most long fields preset to -1.
 * Six violation-time getters do not return their field directly but run it through CalculateHrs,
 * CalculateHrsOnMinor or CalculateHrsOnBreak. Those methods compare BusiDate with the current
 * server time in the selected store's time zone and may shift the value by a day. They also set
 * the matching public OnCurrentDay flag to true, so the flags depend on which getters have been
 * read. Equality is by primary key alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DPUruNet;
using Newtonsoft.Json;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix.JSONModel {
	[Serializable]
	public class JsonAlertEmployee {
        /// <summary>
        /// Minutes in 24 hours (24 × 60); the Calculate methods below step a minute value back by
        /// this amount or wrap it around it.
        /// </summary>
        private const long MinutesInADay = 1440;

        [JsonProperty("eoEmpMainPK")]
        private long primaryKey;
        [JsonProperty("eoEmpBiometricSaveNo")]
        private long saveNo;

        /// <summary>
        /// Read through RIBBusiDateConverter rather than the default date parsing; the Calculate
        /// methods treat this value as a time in the selected store's time zone.
        /// </summary>
        [JsonProperty("busiDate")]
        [JsonConverter(typeof(RIBBusiDateConverter))]
        private DateTime busiDate;

	    [JsonProperty("punchPk")]
        private long punchPk;

        [JsonProperty("payRate")]
        private long payRate;

        [JsonProperty("actWeeklyMnts")]
        private long actWeeklyMnts = -1;

        [JsonProperty("remWkSchMnts")]
        private long remWkSchMnts = -1;

        [JsonProperty("actDailyMnts")]
        private long actDailyMnts = -1;

        [JsonProperty("actOtMnts")]
        private long actOtMnts = -1;

        [JsonProperty("weeklyOtMnts")]
        private long weeklyOtMnts = -1;

        [JsonProperty("startTime")]
        private long startTime = -1;

        /// <summary>
        /// Defaults to -99999999, not -1 like the fields around it; its getter returns the raw
        /// field with no day adjustment.
        /// </summary>
        [JsonProperty("mntsToProjOT")]
        private long mntsToProjOT = -99999999;

        [JsonProperty("mntsToProjACA")]
        private long mntsToProjACA = -99999999;

        [JsonProperty("projOTWillViolateAt")]
        private long projOTWillViolateAt = -1;

        [JsonProperty("projACAWillViolateAt")]
        private long projACAWillViolateAt = -1;

        /// <summary>
        /// The -1 defaults stay when the JSON key is absent; the Calculate methods leave any value
        /// of -1 or below untouched, so an unset violation time comes back as -1.
        /// </summary>
        [JsonProperty("otWillViolateAt")]
        private long otWillViolateAt = -1;

        [JsonProperty("eosWillViolateAt")]
        private long eosWillViolateAt = -1;

        [JsonProperty("sosWillViolateAt")]
        private long sosWillViolateAt = -1;

        [JsonProperty("acaWillViolateAt")]
        private long acaWillViolateAt = -1;

        [JsonProperty("minorWillViolateAt")]
        private long minorWillViolateAt = -1;

        [JsonProperty("breakWillViolateAt")]
        private long breakWillViolateAt = -1;

        [JsonProperty("isWeeklyOTViolated")]
        private bool isWeeklyOTViolated;

        [JsonProperty("isMinor")]
        private bool isMinor;

        [JsonProperty("isShared")]
        private bool isShared;

        [JsonProperty("isManager")]
        private bool isManager;

        [JsonProperty("isOwner")]
        private bool isOwner;

        [JsonProperty("isSupervisor")]
        private bool isSupervisor;

        [JsonProperty("isPunchOutSuggested")]
        private bool isPunchOutSuggested;

        [JsonProperty("isBrkOutSuggested")]
        private bool isBrkOutSuggested;

        [JsonProperty("schStatus")]
        private string schStatus;

        [JsonProperty("objUrl")]
        private string objUrl;

        [JsonProperty("title")]
        private string title; 

        [JsonProperty("minorViolReason")]
        private string minorViolReason;

        /// <summary>
        /// Defaults to a WPF pack URI for an avatar image resource inside the application.
        /// </summary>
        public string avatarImage = @"pack://application:,,,/Resources/avatar.png";

        /// <summary>
        /// JSON.NET decodes a base64 string into this byte array, while fingerPrintImageBase64
        /// keeps its value as text.
        /// </summary>
        [JsonProperty("fingerPrintData")]
	    private byte[] fingerPrintData;

        [JsonProperty("fingerPrintImage")]
        private string fingerPrintImageBase64;
        
        /// <summary>
        /// Lists start empty, so a record whose JSON lacks the key still yields an empty list, not
        /// null.
        /// </summary>
        [JsonProperty("currentShiftArray")]
	    private List<JsonAlertEployeeShift> currentShiftArray = new List<JsonAlertEployeeShift>();

        [JsonProperty("shiftArray")]
        private List<JsonAlertEployeeShift> shiftArray = new List<JsonAlertEployeeShift>();

        /// <summary>
        /// Each day note is an untyped Hashtable holding whatever keys the JSON object carries.
        /// </summary>
        [JsonProperty("dayNote")]
        private List<Hashtable> dayNote = new List<Hashtable>();

	    [JsonProperty("openBreak")]
	    private JsonAlertEmployeeOpenBreak openBreak;

	    [JsonProperty("isWeeklyAcaViolated")]
	    private bool isWeeklyAcaViolated;
        
        /// <summary>
        /// Not bound to JSON; the violation-time getters below set these to true as a side effect,
        /// and nothing in this class sets them back to false.
        /// </summary>
        public bool isOTViolatedOnCurrentDay;
        public bool isEOSViolatedOnCurrentDay;
        public bool isSOSViolatedOnCurrentDay;
        public bool isACAViolatedOnCurrentDay;
        public bool isMinorViolatedOnCurrentDay;
        public bool isBreakWillViolatedOnCurrentDay;

        public long PrimaryKey {
	        get { return primaryKey; }
	        set { primaryKey = value; }
	    }

        public long SaveNo {
	        get { return saveNo; }
	        set { saveNo = value; }
	    }

        public List<Hashtable> DayNote {
	        get { return dayNote; }
	        set { dayNote = value; }
	    }

        public DateTime BusiDate {
	        get { return busiDate; }
	        set { busiDate = value; }
	    }

        public long PunchPk {
	        get { return punchPk; }
	        set { punchPk = value; }
	    }

        public long PayRate {
	        get { return payRate; }
	        set { payRate = value; }
	    }

        public long ActWeeklyMnts {
	        get { return actWeeklyMnts; }
	        set { actWeeklyMnts = value; }
	    }

        public long RemWkSchMnts {
	        get { return remWkSchMnts; }
	        set { remWkSchMnts = value; }
	    }

        public long ActDailyMnts {
	        get { return actDailyMnts; }
	        set { actDailyMnts = value; }
	    }

        public long ActOtMnts {
	        get { return actOtMnts; }
	        set { actOtMnts = value; }
	    }

        public long WeeklyOtMnts {
	        get { return weeklyOtMnts; }
	        set { weeklyOtMnts = value; }
	    }

        public long StartTime {
	        get { return startTime; }
	        set { startTime = value; }
	    }

        public long MntsToProjOt {
	        get { return mntsToProjOT; }
	        set { mntsToProjOT = value; }
	    }

        public long ProjOtWillViolateAt {
	        get { return projOTWillViolateAt; }
	        set { projOTWillViolateAt = value; }
	    }

        public long ProjAcaWillViolateAt {
	        get { return projACAWillViolateAt; }
	        set { projACAWillViolateAt = value; }
	    }

        /// <summary>
        /// Each read recomputes from the stored field against the current server time, so the value
        /// can change between reads while the field itself is never modified; a read may also set
        /// isOTViolatedOnCurrentDay.
        /// </summary>
        public long OtWillViolateAt {
            get { return CalculateHrs(otWillViolateAt,ref isOTViolatedOnCurrentDay); }
	        set { otWillViolateAt = value; }
	    }

        public long EosWillViolateAt {
	        get { return CalculateHrs(eosWillViolateAt, ref isEOSViolatedOnCurrentDay); }
	        set { eosWillViolateAt = value; }
	    }

        public long MntsToProjAca {
	        get { return mntsToProjACA; }
	        set { mntsToProjACA = value; }
	    }

        public long SosWillViolateAt {
	        get { return CalculateHrs(sosWillViolateAt, ref isSOSViolatedOnCurrentDay); }
	        set { sosWillViolateAt = value; }
	    }

        public long AcaWillViolateAt {
            get { return CalculateHrs(acaWillViolateAt, ref isACAViolatedOnCurrentDay); }
	        set { acaWillViolateAt = value; }
	    }

        /// <summary>
        /// Uses the minor variant, which wraps without adding today's elapsed minutes.
        /// </summary>
        public long MinorWillViolateAt {
	        get { return CalculateHrsOnMinor(minorWillViolateAt, ref isMinorViolatedOnCurrentDay); }
	        set { minorWillViolateAt = value; }
	    }

        /// <summary>
        /// Uses the break variant: under a day it returns the value unchanged and only sets the
        /// flag.
        /// </summary>
        public long BreakWillViolateAt {
	        get { return CalculateHrsOnBreak(breakWillViolateAt, ref isBreakWillViolatedOnCurrentDay); }
	        set { breakWillViolateAt = value; }
	    }
        public bool IsWeeklyOtViolated {
	        get { return isWeeklyOTViolated; }
	        set { isWeeklyOTViolated = value; }
	    }

        public bool IsWeeklyAcaViolated {
	        get { return isWeeklyAcaViolated; }
	        set { isWeeklyAcaViolated = value; }
	    }

        public bool IsMinor {
	        get { return isMinor; }
	        set { isMinor = value; }
	    }

        public bool IsShared {
	        get { return isShared; }
	        set { isShared = value; }
	    }

        public bool IsPunchOutSuggested {
	        get { return isPunchOutSuggested; }
	        set { isPunchOutSuggested = value; }
	    }

        public bool IsBrkOutSuggested {
	        get { return isBrkOutSuggested; }
	        set { isBrkOutSuggested = value; }
	    }

        public string SchStatus {
	        get { return schStatus; }
	        set { schStatus = value; }
	    }

        public string ObjUrl {
	        get { return objUrl; }
	        set { objUrl = value; }
	    }

        public string Title {
	        get { return title; }
	        set { title = value; }
	    }

        public string MinorViolReason {
	        get { return minorViolReason; }
	        set { minorViolReason = value; }
	    }

        public JsonAlertEmployeeOpenBreak OpenBreak {
	        get { return openBreak; }
	        set { openBreak = value; }
	    }

        public List<JsonAlertEployeeShift> CurrentShiftArray {
	        get { return currentShiftArray; }
	        set { currentShiftArray = value; }
	    }

        public List<JsonAlertEployeeShift> ShiftArray {
	        get { return shiftArray; }
	        set { shiftArray = value; }
	    }

        public byte[] FingerPrintData {
	        get { return fingerPrintData; }
	        set { fingerPrintData = value; }
	    }

        public string FingerPrintImageBase64 {
	        get { return fingerPrintImageBase64; }
	        set { fingerPrintImageBase64 = value; }
	    }

        public bool IsOwner {
	        get { return isOwner; }
	        set { isOwner = value; }
	    }

        public bool IsSupervisor {
	        get { return isSupervisor; }
	        set { isSupervisor = value; }
	    }

        public bool IsManager {
	        get { return isManager; }
	        set { isManager = value; }
	    }

        public string AvatarImage {
	        get { return avatarImage; }
	        set { avatarImage = value; }
	    }

        /// <summary>
        /// Adjusts a minute value only when the business day lies more than one full day behind the
        /// store's current time; otherwise the value comes back as given. With such a business day,
        /// 1440 or more is reduced by 1440, and a smaller value becomes 1440 minus it plus the
        /// minutes elapsed today, with the flag set to true.
        /// </summary>
        public long CalculateHrs(long minutes, ref bool violateOnCurrentDay) {
	        // The server time is passed to ConvertTimeFromUtc, so it is taken as UTC and shifted
	        // into the selected store's time zone; every call reads it again.
	        DateTime serverTimeToday = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
	        // Only hour and minute count: 09:30:45 local time gives 570 minutes since local
	        // midnight.
	        var todayTime = new TimeSpan(serverTimeToday.Hour, serverTimeToday.Minute, 0);
	        var todaysMnts = (long) todayTime.TotalMinutes;
	        // BusiDate is read as a store-zone time, taken to UTC and back again, so busiDay ends
	        // up as BusiDate in the store zone for the subtraction below.
	        var busiDateUtc = TimeZoneInfo.ConvertTimeToUtc(BusiDate, NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            DateTime busiDay = TimeZoneInfo.ConvertTime(busiDateUtc, NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
	        // Values of -1 or below, such as the -1 default, skip every adjustment.
	        if (minutes > -1) {
                double daysDifference = (serverTimeToday - busiDay).TotalDays;

	            // Strictly more than 24 hours must have passed: a business day at midnight
	            // yesterday with the store clock at 09:30 gives about 1.4 and adjusts, while one
	            // at midnight today gives about 0.4 and does not.
	            if (daysDifference > 1) {
	                // Example: 1500 becomes 60.
	                if (minutes >= MinutesInADay)
	                    minutes -= MinutesInADay;
	                else {
	                    // Example: 1200 with todaysMnts 570 gives 1440 - 1200 + 570 = 810, and the
	                    // caller's flag is set through the ref parameter.
	                    minutes = MinutesInADay - minutes + todaysMnts;
                        violateOnCurrentDay = true;
	                }
	            }
	        }
	        return minutes;
	    }

        /// <summary>
        /// Same day test as CalculateHrs, but a value under 1440 becomes just 1440 minus it, with
        /// no minutes of today added.
        /// </summary>
        public long CalculateHrsOnMinor(long minutes, ref bool violateOnCurrentDay) {
            DateTime serverTimeToday = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            var busiDateUtc = TimeZoneInfo.ConvertTimeToUtc(BusiDate, NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            DateTime busiDay = TimeZoneInfo.ConvertTime(busiDateUtc, NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            if (minutes > -1) {
                double daysDifference = (serverTimeToday - busiDay).TotalDays;

                if (daysDifference > 1) {
                    if (minutes >= MinutesInADay)
                        minutes -= MinutesInADay;
                    else {
                        // Example: 1200 gives 240.
                        minutes = MinutesInADay - minutes;
                        violateOnCurrentDay = true;
                    }
                }
            }
            return minutes;
        }

        /// <summary>
        /// Same day test again; 1440 or more is reduced by 1440, while a smaller value is returned
        /// unchanged and only sets the flag.
        /// </summary>
        public long CalculateHrsOnBreak(long minutes, ref bool violateOnCurrentDay) {
            DateTime serverTimeToday = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            var busiDateUtc = TimeZoneInfo.ConvertTimeToUtc(BusiDate, NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            DateTime busiDay = TimeZoneInfo.ConvertTime(busiDateUtc, NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
            if (minutes > -1) {
                double daysDifference = (serverTimeToday - busiDay).TotalDays;

                if (daysDifference > 1) {
                    if (minutes >= MinutesInADay)
                        minutes -= MinutesInADay;
                    else {
                        // minutes is left as it was here: 300 on an old business day returns 300,
                        // with the flag now true.
                        violateOnCurrentDay = true;
                    }
                }
            }
            return minutes;
        }

	    /// <summary>
	    /// Two records are equal when their primary keys match, whatever their other fields hold;
	    /// null or any other type gives false.
	    /// </summary>
	    public override bool Equals(object obj) {
	        var alertEmployee = obj as JsonAlertEmployee;
	        if (alertEmployee == null) {
	            return false;
	        }
	        return PrimaryKey.Equals(alertEmployee.PrimaryKey);
	    }
	}
}
