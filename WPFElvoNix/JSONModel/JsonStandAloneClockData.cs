/*
 * Holds the standalone clock status as public fields mapped straight from JSON keys: alert lists,
 * counts, positions, clock settings and feature flags. GetPositionForPK looks up a position by key
 * in positionArray. The three alert lists and the useStandAloneClock and usePin flags have
 * initializers, so they keep those defaults when the reply leaves their keys out. positionArray
 * has no initializer and stays null in that case.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonStandAloneClockData
    {
        /// <summary>
        /// Walks positionArray in order and returns the first entry whose PrimaryKey equals pk. It
        /// returns null when no entry matches or the list is null or empty. With keys 3 and 7, pk 7
        /// gives the second entry and pk 9 gives null.
        /// </summary>
        public JsonPosition GetPositionForPK(long pk)
        {
            if (this.positionArray != null && this.positionArray.Count > 0)
            {
                foreach (JsonPosition position in this.positionArray)
                {
                    if (position.PrimaryKey.Equals(pk))
                    {
                        return position;
                    }
                }
            }
            return null;
        }

        [JsonProperty(PropertyName = "empOnBreakCount")]
        public Int32 empOnBreakCount;
        [JsonProperty(PropertyName = "enableStandaloneAutoLogin")]
        public Boolean enableStandaloneAutoLogin;
        [JsonProperty(PropertyName = "useBiometrics")]
        public Boolean useBiometrics;
        /// <summary>
        /// The JSON key is missingEmpAlerts but the field is missingEmpPunches, so search by the
        /// key when tracing where this data comes from.
        /// </summary>
        [JsonProperty(PropertyName = "missingEmpAlerts")]
        public List<JsonAlertEmployee> missingEmpPunches = new List<JsonAlertEmployee>();
        [JsonProperty(PropertyName = "empNotOnClockCount")]
        public Int32 empNotOnClockCount;
        [JsonProperty(PropertyName = "clockedInAndSOSEmpCount")]
        public Int32 clockedInAndSOSEmpCount;
        [JsonProperty(PropertyName = "notOnClockAlerts")]
        public List<JsonAlertEmployee> notOnClockAlerts = new List<JsonAlertEmployee>();
        [JsonProperty(PropertyName = "clockInSosAlerts")]
        public List<JsonAlertEmployee> clockInSosAlerts = new List<JsonAlertEmployee>();
        [JsonProperty(PropertyName = "positionArray")]
        public List<JsonPosition> positionArray;
        [JsonProperty(PropertyName = "clockSettings")]
        public JsonClockSettings clockSettings;
        [JsonProperty(PropertyName = "serverTime")]
        public Int64 serverTime;
        [JsonProperty(PropertyName = "enableTips")]
        public Boolean enableTips;
        [JsonProperty(PropertyName = "isSiteDeleted")]
        public Boolean isSiteDeleted;
        [JsonProperty(PropertyName = "useStandAloneClock")]
        public Boolean useStandAloneClock = true;
        [JsonProperty(PropertyName = "usePin")]
        public Boolean usePin = true;

    }
}
