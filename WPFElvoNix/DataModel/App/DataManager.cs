/*
 * Holds the kiosk's session and cached data as plain fields behind get/set properties, and the
 * class is Serializable so the whole object graph can be persisted at once. Other code reaches it
 * through NDBManager.GetInstance().DataManager: LoginPage writes the credentials and the SSO flag
 * after a successful login, StoreDataUpdater sets the selected customer and store, HTTPHelper
 * reads ApiKey for its headers, and Utils reads TimeFormat. SelectedStoreTimeZoneInfo is the one
 * member that computes anything; it derives a zone from the selected store on each read.
 */
using System;
using System.Collections.Generic;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;

namespace WPFElvoNix.DataModel.App
{
    /// <summary>
    /// The kiosk's stored state: who logged in, the chosen customer and store, the last clock data
    /// and the caches built from it. NDBManager saves and loads it as a whole.
    /// </summary>
    [Serializable]
    public class DataManager
    {
        /// <summary>
        /// Stays 0 until something assigns it.
        /// </summary>
        private long galtenixUserPk;
        private JsonCustomerAppSite selectedAppSite;
        private JsonCustomer selectedCustomer;
        /// <summary>
        /// Starts null, unlike the two caches below.
        /// </summary>
        private Dictionary<string, object> selectedObjectHash;
        private bool isSSOEnabled;
        private string emailIID;
        /// <summary>
        /// LoginPage puts the SHA-256 hex digest of the typed password here, never the password
        /// itself.
        /// </summary>
        private string passwordHash;
        private string apiKey;
        private bool isBiometricsEnabled;
        /// <summary>
        /// PIN entry is on by default for a fresh instance.
        /// </summary>
        private bool isPinEnabled = true;
        private bool enableTips;
        private bool isSiteDeleted;
        private bool showNotesOnPunchInPunchOut;
        /// <summary>
        /// Utils.MinutesToTimeString switches to 24-hour output only for exactly "HH:mm"; this
        /// default, like any other value, gives 12-hour text such as "9:30 AM".
        /// </summary>
        private string timeFormat = "h:mmt";
        private JsonStandAloneClockData clockData;
        /// <summary>
        /// Created empty so a fresh instance can be filled without a null check; assigning null
        /// through the setter removes that guarantee.
        /// </summary>
        private Dictionary<long, JsonAlertEmployee> allEmployeesCache = new Dictionary<long, JsonAlertEmployee>();
        /// <summary>
        /// Starts empty, like the employee cache.
        /// </summary>
        private Dictionary<string, string> employeeImageUrl = new Dictionary<string, string>();
        private string logServerUrl;
        private string logServerApiKey;

        public long GaltenixUserPk
        {
            get { return galtenixUserPk; }
            set { galtenixUserPk = value; }
        }

        public JsonCustomerAppSite SelectedAppSite
        {
            get { return selectedAppSite; }
            set { selectedAppSite = value; }
        }

        public JsonCustomer SelectedCustomer
        {
            get { return selectedCustomer; }
            set { selectedCustomer = value; }
        }

        public Dictionary<string, object> SelectedObjectHash
        {
            get { return selectedObjectHash; }
            set { selectedObjectHash = value; }
        }

        public bool IsSSOEnabled
        {
            get { return isSSOEnabled; }
            set { isSSOEnabled = value; }
        }

        public string EmailIID
        {
            get { return emailIID; }
            set { emailIID = value; }
        }

        public string PasswordHash
        {
            get { return passwordHash; }
            set { passwordHash = value; }
        }

        /// <summary>
        /// The key HTTPHelper sends with every call when ApiKeyEnabled; each login reply renews it.
        /// </summary>
        public string ApiKey
        {
            get { return apiKey; }
            set { apiKey = value; }
        }

        public bool IsBiometricsEnabled
        {
            get { return isBiometricsEnabled; }
            set { isBiometricsEnabled = value; }
        }

        public bool IsPinEnabled
        {
            get { return isPinEnabled; }
            set { isPinEnabled = value; }
        }

        public bool EnableTips
        {
            get { return enableTips; }
            set { enableTips = value; }
        }

        public bool IsSiteDeleted
        {
            get { return isSiteDeleted; }
            set { isSiteDeleted = value; }
        }

        public bool ShowNotesOnPunchInPunchOut
        {
            get { return showNotesOnPunchInPunchOut; }
            set { showNotesOnPunchInPunchOut = value; }
        }

        public string TimeFormat
        {
            get { return timeFormat; }
            set { timeFormat = value; }
        }

        public JsonStandAloneClockData ClockData
        {
            get { return clockData; }
            set { clockData = value; }
        }

        /// <summary>
        /// The whole dictionary can be replaced through the setter, and readers then see the new
        /// instance.
        /// </summary>
        public Dictionary<long, JsonAlertEmployee> AllEmployeesCache
        {
            get { return allEmployeesCache; }
            set { allEmployeesCache = value; }
        }

        /// <summary>
        /// Avatar id (the employee's ObjUrl) mapped to the local image path or the bundled pack URI.
        /// </summary>
        public Dictionary<string, string> EmployeeImageUrl
        {
            get { return employeeImageUrl; }
            set { employeeImageUrl = value; }
        }

        public string LogServerUrl
        {
            get { return logServerUrl; }
            set { logServerUrl = value; }
        }

        public string LogServerApiKey
        {
            get { return logServerApiKey; }
            set { logServerApiKey = value; }
        }

        /// <summary>
        /// The selected store's zone, from its Java time zone id.
        /// </summary>
        public TimeZoneInfo SelectedStoreTimeZoneInfo
        {
            // This property has no backing field, so it follows every change to SelectedAppSite.
            // With no store selected it passes null, and the result is UTC rather than null.
            get { return Utils.JavaTimeZoneToTimeZoneInfo(selectedAppSite == null ? null : selectedAppSite.FullTimeZone); }
        }
    }
}
