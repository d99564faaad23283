/*
 * Carries the customer-data reply as Json.NET reads it. Each private field is tagged with its JSON
 * key, and a public property of the same type reads and writes that field with no other logic.
 * Nothing here checks or converts values. A key missing from the JSON leaves its field at the
 * initializer, or at the type's default if there is none. Nested shapes come from the document's
 * other models: entries of JsonCustomerAppSite, and the settings and positions grouped in
 * JsonZipData.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonGetCustomerDataResponse
    {
        [JsonProperty(PropertyName = "empPK")]
        private long empPK;
        /// <summary>
        /// Used when the reply has no timeFormat key. Read as a .NET custom date format, h is the
        /// hour on a 12-hour clock without padding, mm is two-digit minutes and t is the first
        /// letter of the AM/PM designator. So 14:05 prints as 2:05P under a culture whose PM
        /// designator starts with P.
        /// </summary>
        [JsonProperty(PropertyName = "timeFormat")]
        private String timeFormat = "h:mmt";

        [JsonProperty(PropertyName = "empSiteMainMap")]
        private Dictionary<String, String> empSiteMainMap;
        /// <summary>
        /// Kept as the raw string from the JSON. Unlike the BusiDate of JsonUpcomingShift, it goes
        /// through no date converter, so nothing here parses it.
        /// </summary>
        [JsonProperty(PropertyName = "busiDate")]
        private String busiDate;
        [JsonProperty(PropertyName = "isManager")]
        private Boolean isManager;

        [JsonProperty(PropertyName = "sitesForCustApp")]
        private List<JsonCustomerAppSite> sitesForCustApp;

        /// <summary>
        /// With object values, Json.NET fills this with whatever token each key holds. JSON
        /// integers come out as long, fractions as double, and nested objects or arrays as JObject
        /// or JArray, so readers must cast by the shape the server sends.
        /// </summary>
        [JsonProperty(PropertyName = "selectedObjectHash")]
        private Dictionary<String, object> selectedObjectHash;
        [JsonProperty(PropertyName = "zipData")]
        private JsonZipData zipData;
        [JsonProperty(PropertyName = "showNotesOnPunchIn")]
        private Boolean showNotesOnPunchIn;
        [JsonProperty(PropertyName = "isZipSchExist")]
        private Boolean isZipSchExist;
        [JsonProperty(PropertyName = "showNotesOnPunchOut")]
        private Boolean showNotesOnPunchOut;
        /// <summary>
        /// Both offsets are plain longs with no unit or range check, and they stay 0 when their
        /// keys are missing.
        /// </summary>
        [JsonProperty(PropertyName = "minsOffsetForEarlyClockIn")]
        private long minsOffsetForEarlyClockIn;
        [JsonProperty(PropertyName = "minsOffsetForEarlyClockInNoViolation")]
        private long minsOffsetForEarlyClockInNoViolation;

        public long EmpPk
        {
            get
            {
                return empPK;
            }

            set
            {
                empPK = value;
            }
        }

        public bool ShowNotesOnPunchIn
        {
            get
            {
                return showNotesOnPunchIn;
            }

            set
            {
                showNotesOnPunchIn = value;
            }
        }

        public bool IsZipSchExist
        {
            get
            {
                return isZipSchExist;
            }

            set
            {
                isZipSchExist = value;
            }
        }

        public bool ShowNotesOnPunchOut
        {
            get
            {
                return showNotesOnPunchOut;
            }

            set
            {
                showNotesOnPunchOut = value;
            }
        }

        public long MinsOffsetForEarlyClockIn
        {
            get
            {
                return minsOffsetForEarlyClockIn;
            }

            set
            {
                minsOffsetForEarlyClockIn = value;
            }
        }

        public long MinsOffsetForEarlyClockInNoViolation
        {
            get
            {
                return minsOffsetForEarlyClockInNoViolation;
            }

            set
            {
                minsOffsetForEarlyClockInNoViolation = value;
            }
        }

        public Dictionary<String, String> EmpSiteMainMap
        {
            get
            {
                return empSiteMainMap;
            }

            set
            {
                empSiteMainMap = value;
            }
        }

        public String BusiDate
        {
            get
            {
                return busiDate;
            }

            set
            {
                busiDate = value;
            }
        }

        public bool IsManager
        {
            get
            {
                return isManager;
            }

            set
            {
                isManager = value;
            }
        }

        public List<JsonCustomerAppSite> SitesForCustApp
        {
            get
            {
                return sitesForCustApp;
            }

            set
            {
                sitesForCustApp = value;
            }
        }

        public Dictionary<string, object> SelectedObjectHash
        {
            get
            {
                return selectedObjectHash;
            }

            set
            {
                selectedObjectHash = value;
            }
        }

        public JsonZipData ZipData
        {
            get
            {
                return zipData;
            }

            set
            {
                zipData = value;
            }
        }

        public string TimeFormat
        {
            get
            {
                return timeFormat;
            }

            set
            {
                timeFormat = value;
            }
        }
    }
}
