/*
 * Holds one employee as read from JSON: scheduling flags, pay and hour limits, an availability
 * object and a list of positions, each bound by the attribute on its private field. Missing keys
 * leave strings, the availability object and the position list null, numbers at 0 and flags false.
 * Nothing here computes anything; every value is returned as parsed.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonEmployee
    {
        [JsonProperty("primaryKey")]
        private long primaryKey;
        [JsonProperty("lastName")]
        private String lastName;
        /// <summary>
        /// The key is spelled eMailId; JsonCustUser uses emailID for its own field.
        /// </summary>
        [JsonProperty("eMailId")]
        private String eMailId;
        [JsonProperty("firstName")]
        private String firstName;
        [JsonProperty("title")]
        private String title;
        /// <summary>
        /// payRate is an int, so it holds whole numbers only.
        /// </summary>
        [JsonProperty("payRate")]
        private int payRate;
        [JsonProperty("isMinor")]
        private bool isMinor;
        [JsonProperty("hideFromSchedule")]
        private bool hideFromSchedule;
        [JsonProperty("canUpdate")]
        private bool canUpdate;
        [JsonProperty("isOwner")]
        private bool isOwner;
        [JsonProperty("isShared")]
        private bool isShared;
        [JsonProperty("jobCodeDescription")]
        private String jobCodeDescription;
        /// <summary>
        /// maxHrsPerWk is an int that sits beside the isMaxHrsPerWk flag, and the number is
        /// returned whether or not the flag is set.
        /// </summary>
        [JsonProperty("maxHrsPerWk")]
        private int maxHrsPerWk;
        [JsonProperty("isAnyCertExpired")]
        private bool isAnyCertExpired;
        [JsonProperty("isManager")]
        private bool isManager;
        [JsonProperty("isMaxHrsPerWk")]
        private bool isMaxHrsPerWk;
        /// <summary>
        /// Kept as text rather than a number, so callers that add up or compare hours have to parse
        /// it first.
        /// </summary>
        [JsonProperty("weekTotalHrs")]
        private String weekTotalHrs;
        /// <summary>
        /// Null when the eoEmpAval key is absent, and the map inside it can also be null.
        /// </summary>
        [JsonProperty("eoEmpAval")]
        private JsonEmployeeAvailability eoEmpAval;
        /// <summary>
        /// Has no initializer, so unlike positionArray in JsonClockInSOSAlerts it stays null when
        /// the key is missing; check for null before iterating.
        /// </summary>
        [JsonProperty("eoEmpPositionArray")]
        private List<JsonPosition> eoEmpPositionArray;

        public long PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public String LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }
        public String EMailId
        {
            get { return eMailId; }
            set { eMailId = value; }
        }
        public List<JsonPosition> EoEmpPositionArray
        {
            get { return eoEmpPositionArray; }
            set { eoEmpPositionArray = value; }
        }
        public String FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }
        public String Title
        {
            get { return title; }
            set { title = value; }
        }
        public int PayRate
        {
            get { return payRate; }
            set { payRate = value; }
        }
        public bool IsMinor
        {
            get { return isMinor; }
            set { isMinor = value; }
        }
        public bool HideFromSchedule
        {
            get { return hideFromSchedule; }
            set { hideFromSchedule = value; }
        }
        public bool CanUpdate
        {
            get { return canUpdate; }
            set { canUpdate = value; }
        }
        public bool IsOwner
        {
            get { return isOwner; }
            set { isOwner = value; }
        }
        public bool IsShared
        {
            get { return isShared; }
            set { isShared = value; }
        }
        public String JobCodeDescription
        {
            get { return jobCodeDescription; }
            set { jobCodeDescription = value; }
        }
        public int MaxHrsPerWk
        {
            get { return maxHrsPerWk; }
            set { maxHrsPerWk = value; }
        }
        public bool IsAnyCertExpired
        {
            get { return isAnyCertExpired; }
            set { isAnyCertExpired = value; }
        }
        public bool IsManager
        {
            get { return isManager; }
            set { isManager = value; }
        }
        public bool IsMaxHrsPerWk
        {
            get { return isMaxHrsPerWk; }
            set { isMaxHrsPerWk = value; }
        }
        public JsonEmployeeAvailability EoEmpAval
        {
            get { return eoEmpAval; }
            set { eoEmpAval = value; }
        }
        public String WeekTotalHrs
        {
            get { return weekTotalHrs; }
            set { weekTotalHrs = value; }
        }
    }
}
