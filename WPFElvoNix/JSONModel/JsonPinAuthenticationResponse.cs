/*
 * Carries the reply to a PIN check: the employee key, three role flags and an optional upcoming
 * shift, each a JsonProperty-tagged private field behind a plain property. Missing flags read as
 * false, and a missing shift leaves UpcomingShift null, so callers must test it before use.
 */
using System;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonPinAuthenticationResponse
    {
        /// <summary>
        /// The key here is spelled empPk, unlike empPK in JsonGetCustomerDataResponse, so each
        /// attribute must match its own reply.
        /// </summary>
        [JsonProperty(PropertyName = "empPk")]
        private Int64 empPk;
        [JsonProperty(PropertyName = "isManager")]
        private Boolean isManager;
        [JsonProperty(PropertyName = "isSupervisor")]
        private Boolean isSupervisor;
        [JsonProperty(PropertyName = "isOwner")]
        private Boolean isOwner;
        [JsonProperty(PropertyName = "upcomingShift")]
        private JsonUpcomingShift upcomingShift;

        public long EmpPk
        {
            get
            {
                return empPk;
            }

            set
            {
                empPk = value;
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

        public bool IsSupervisor
        {
            get
            {
                return isSupervisor;
            }

            set
            {
                isSupervisor = value;
            }
        }

        public bool IsOwner
        {
            get
            {
                return isOwner;
            }

            set
            {
                isOwner = value;
            }
        }

        public JsonUpcomingShift UpcomingShift
        {
            get
            {
                return upcomingShift;
            }

            set
            {
                upcomingShift = value;
            }
        }
    }
}
