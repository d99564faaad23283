/*
 * Holds alert timing settings read from one JSON object. Every value, the primary key included, is
 * a long in a private field bound by its JSON key. A missing key leaves its value at 0, and
 * nothing here checks ranges or the order between related values. Most values come in groups: an
 * Approaching value and a DangPeriod value for each of aca, brk, eos, minor and ot, a start and
 * end offset for SOS, and two proj danger values.
 */
using Newtonsoft.Json;
using System;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonClockSettings
    {
        /// <summary>
        /// The attribute, not the property name, sets the JSON key, so the properties can use other
        /// casing such as StartMinsOffsetForSos without changing what binds.
        /// </summary>
        [JsonProperty("primaryKey")]
        private long primaryKey;
        /// <summary>
        /// Pairs with endMinsOffsetForSOS. The two are separate values, and nothing here requires
        /// one to be smaller than the other.
        /// </summary>
        [JsonProperty("startMinsOffsetForSOS")]
        private long startMinsOffsetForSOS;
        [JsonProperty("acaDangPeriodMins")]
        private long acaDangPeriodMins;
        [JsonProperty("brkApproachingMins")]
        private long brkApproachingMins;
        [JsonProperty("eosApproachingMins")]
        private long eosApproachingMins;
        [JsonProperty("minorApproachingMins")]
        private long minorApproachingMins;
        [JsonProperty("minorDangPeriodMins")]
        private long minorDangPeriodMins;
        /// <summary>
        /// Only aca and ot have a proj value, and these keys use Danger where the period keys use
        /// DangPeriod, so projAcaDangerMins and acaDangPeriodMins are two separate settings.
        /// </summary>
        [JsonProperty("projAcaDangerMins")]
        private long projAcaDangerMins;
        /// <summary>
        /// acaApproachingMins and acaDangPeriodMins are independent. Nothing here enforces an order
        /// between an Approaching value and its DangPeriod partner, and the same holds for brk,
        /// eos, minor and ot.
        /// </summary>
        [JsonProperty("acaApproachingMins")]
        private long acaApproachingMins;
        [JsonProperty("brkDangPeriodMins")]
        private long brkDangPeriodMins;
        [JsonProperty("otApproachingMins")]
        private long otApproachingMins;
        [JsonProperty("eosDangPeriodMins")]
        private long eosDangPeriodMins;
        [JsonProperty("endMinsOffsetForSOS")]
        private long endMinsOffsetForSOS;
        /// <summary>
        /// projOtDangerMins is the second proj value and, like projAcaDangerMins, has no
        /// Approaching counterpart.
        /// </summary>
        [JsonProperty("projOtDangerMins")]
        private long projOtDangerMins;
        [JsonProperty("otDangPeriodMins")]
        private long otDangPeriodMins;

        public long StartMinsOffsetForSos
        {
            get
            {
                return startMinsOffsetForSOS;
            }

            set
            {
                startMinsOffsetForSOS = value;
            }
        }

        public long AcaDangPeriodMins
        {
            get
            {
                return acaDangPeriodMins;
            }

            set
            {
                acaDangPeriodMins = value;
            }
        }

        public long BrkApproachingMins
        {
            get
            {
                return brkApproachingMins;
            }

            set
            {
                brkApproachingMins = value;
            }
        }

        public long EosApproachingMins
        {
            get
            {
                return eosApproachingMins;
            }

            set
            {
                eosApproachingMins = value;
            }
        }

        public long MinorApproachingMins
        {
            get
            {
                return minorApproachingMins;
            }

            set
            {
                minorApproachingMins = value;
            }
        }

        public long MinorDangPeriodMins
        {
            get
            {
                return minorDangPeriodMins;
            }

            set
            {
                minorDangPeriodMins = value;
            }
        }

        public long ProjAcaDangerMins
        {
            get
            {
                return projAcaDangerMins;
            }

            set
            {
                projAcaDangerMins = value;
            }
        }

        public long AcaApproachingMins
        {
            get
            {
                return acaApproachingMins;
            }

            set
            {
                acaApproachingMins = value;
            }
        }

        public long BrkDangPeriodMins
        {
            get
            {
                return brkDangPeriodMins;
            }

            set
            {
                brkDangPeriodMins = value;
            }
        }

        public long OtApproachingMins
        {
            get
            {
                return otApproachingMins;
            }

            set
            {
                otApproachingMins = value;
            }
        }

        public long EosDangPeriodMins
        {
            get
            {
                return eosDangPeriodMins;
            }

            set
            {
                eosDangPeriodMins = value;
            }
        }

        public long EndMinsOffsetForSos
        {
            get
            {
                return endMinsOffsetForSOS;
            }

            set
            {
                endMinsOffsetForSOS = value;
            }
        }

        public long PrimaryKey
        {
            get
            {
                return primaryKey;
            }

            set
            {
                primaryKey = value;
            }
        }

        public long ProjOtDangerMins
        {
            get
            {
                return projOtDangerMins;
            }

            set
            {
                projOtDangerMins = value;
            }
        }

        public long OtDangPeriodMins
        {
            get
            {
                return otDangPeriodMins;
            }

            set
            {
                otDangPeriodMins = value;
            }
        }
    }
}
