/*
 * Carries one alert snapshot: a list of alert employees, the clock settings that go with it, a
 * list of positions and several head counts. Each is filled from its own JSON key through the
 * attribute on its private field. The two lists start empty, so a payload without their keys
 * yields empty lists rather than null, while clockSettings stays null in that case. The counts are
 * stored as sent, and nothing here checks them against ttlEmp or against the list sizes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonClockInSOSAlerts
    {
        [JsonProperty("alertObjectList")]
        private List<JsonAlertEmployee> alertObjectList = new List<JsonAlertEmployee>();
        /// <summary>
        /// Null when the key is missing, so readers must check ClockSettings before using it.
        /// </summary>
        [JsonProperty("clockSettings")]
        private JsonClockSettings clockSettings;
        [JsonProperty("positionArray")]
        private List<JsonPosition> positionArray = new List<JsonPosition>();
        [JsonProperty("empOnBreakCount")]
        private long empOnBreakCount;
        [JsonProperty("ttlEmp")]
        private long ttlEmp;
        [JsonProperty("clockedInAndSOSEmpCount")]
        private long clockedInAndSOSEmpCount;
        [JsonProperty("empNotOnClockCount")]
        private long empNotOnClockCount;


        public List<JsonAlertEmployee> AlertObjectList
        {
            get
            {
                return alertObjectList;
            }

            // The setter accepts null, which removes the empty-list default.
            set
            {
                alertObjectList = value;
            }
        }

        public List<JsonPosition> PositionArray
        {
            get
            {
                return positionArray;
            }

            set
            {
                positionArray = value;
            }
        }

        public JsonClockSettings ClockSettings
        {
            get
            {
                return clockSettings;
            }

            set
            {
                clockSettings = value;
            }
        }

        public long EmpOnBreakCount
        {
            get
            {
                return empOnBreakCount;
            }

            set
            {
                empOnBreakCount = value;
            }
        }

        public long TtlEmp
        {
            get
            {
                return ttlEmp;
            }

            set
            {
                ttlEmp = value;
            }
        }

        /// <summary>
        /// The property spells Sos while the key keeps SOS; binding follows the attribute, so this
        /// spelling does not change what is read.
        /// </summary>
        public long ClockedInAndSosEmpCount
        {
            get
            {
                return clockedInAndSOSEmpCount;
            }

            set
            {
                clockedInAndSOSEmpCount = value;
            }
        }

        public long EmpNotOnClockCount
        {
            get
            {
                return empNotOnClockCount;
            }

            set
            {
                empNotOnClockCount = value;
            }
        }
    }
}
