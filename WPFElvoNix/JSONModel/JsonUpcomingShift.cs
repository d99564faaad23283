/*
 * Describes one shift, as held in JsonPinAuthenticationResponse.UpcomingShift. It uses
 * JsonProperty-tagged private fields behind pass-through properties, plus two helpers that turn
 * the start and end slot indexes into minutes. Only busiDate is converted on the way in, through
 * RIBBusiDateConverter; the three timestamp strings are kept as sent. Slots are 15 minutes wide
 * and endIndex names the last slot the shift covers, which is why the end helper adds one before
 * multiplying.
 */
using Newtonsoft.Json;
using System;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonUpcomingShift
    {
        [JsonProperty(PropertyName = "primaryKey")]
        private Int64 primaryKey;
        [JsonProperty(PropertyName = "eoLkJobPosition")]
        private Int64 eoLkJobPosition;
        /// <summary>
        /// These are slot indexes, not minutes. Convert them with startMinuteFromStartIndex and
        /// endMinuteFromEndIndex rather than multiplying by hand, so the end slot's extra 15
        /// minutes is not lost.
        /// </summary>
        [JsonProperty(PropertyName = "startIndex")]
        private Int32 startIndex;
        [JsonProperty(PropertyName = "endIndex")]
        private Int32 endIndex;
        /// <summary>
        /// modifiedAt, publishedAt and createdAt stay strings. No converter is attached, so their
        /// format is whatever the server sends.
        /// </summary>
        [JsonProperty(PropertyName = "modifiedAt")]
        private String modifiedAt;
        [JsonProperty(PropertyName = "publishedAt")]
        private String publishedAt;
        [JsonProperty(PropertyName = "createdAt")]
        private String createdAt;
        /// <summary>
        /// RIBBusiDateConverter reads this key with the fixed MM/dd/yyyy pattern. A missing key
        /// leaves the field at DateTime.MinValue, since a DateTime cannot be null.
        /// </summary>
        [JsonProperty(PropertyName = "busiDate")]
        [JsonConverter(typeof(RIBBusiDateConverter))]
        private DateTime busiDate;
        [JsonProperty(PropertyName = "status")]
        private String status;
        [JsonProperty(PropertyName = "shiftNotes")]
        private String shiftNotes;
        /// <summary>
        /// These counts and the pay rate are integers; nothing here derives one from another or
        /// from the slot indexes.
        /// </summary>
        [JsonProperty(PropertyName = "otMnts")]
        private Int64 otMnts;
        [JsonProperty(PropertyName = "norMnts")]
        private Int64 norMnts;
        [JsonProperty(PropertyName = "breakMnts")]
        private Int64 breakMnts;
        [JsonProperty(PropertyName = "dtMnts")]
        private Int64 dtMnts;
        [JsonProperty(PropertyName = "payRate")]
        private Int64 payRate;
        [JsonProperty(PropertyName = "ttlOffered")]
        private Int64 ttlOffered;
        [JsonProperty(PropertyName = "ttlAccepted")]
        private Int64 ttlAccepted;
        [JsonProperty(PropertyName = "isPosted")]
        private Boolean isPosted;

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

        public long EoLkJobPosition
        {
            get
            {
                return eoLkJobPosition;
            }

            set
            {
                eoLkJobPosition = value;
            }
        }

        public int StartIndex
        {
            get
            {
                return startIndex;
            }

            set
            {
                startIndex = value;
            }
        }

        public int EndIndex
        {
            get
            {
                return endIndex;
            }

            set
            {
                endIndex = value;
            }
        }

        public string ModifiedAt
        {
            get
            {
                return modifiedAt;
            }

            set
            {
                modifiedAt = value;
            }
        }

        public string PublishedAt
        {
            get
            {
                return publishedAt;
            }

            set
            {
                publishedAt = value;
            }
        }

        public string CreatedAt
        {
            get
            {
                return createdAt;
            }

            set
            {
                createdAt = value;
            }
        }

        public DateTime BusiDate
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

        public string Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        public string ShiftNotes
        {
            get
            {
                return shiftNotes;
            }

            set
            {
                shiftNotes = value;
            }
        }

        public long OtMnts
        {
            get
            {
                return otMnts;
            }

            set
            {
                otMnts = value;
            }
        }

        public long NorMnts
        {
            get
            {
                return norMnts;
            }

            set
            {
                norMnts = value;
            }
        }

        public long BreakMnts
        {
            get
            {
                return breakMnts;
            }

            set
            {
                breakMnts = value;
            }
        }

        public long DtMnts
        {
            get
            {
                return dtMnts;
            }

            set
            {
                dtMnts = value;
            }
        }

        public long PayRate
        {
            get
            {
                return payRate;
            }

            set
            {
                payRate = value;
            }
        }

        public long TtlOffered
        {
            get
            {
                return ttlOffered;
            }

            set
            {
                ttlOffered = value;
            }
        }

        public long TtlAccepted
        {
            get
            {
                return ttlAccepted;
            }

            set
            {
                ttlAccepted = value;
            }
        }

        public bool IsPosted
        {
            get
            {
                return isPosted;
            }

            set
            {
                isPosted = value;
            }
        }

        /// <summary>
        /// Multiplies the start slot by 15, so startIndex 4 gives 60, the start of the fifth slot.
        /// The product is computed as an int and then widened to long.
        /// </summary>
        public long startMinuteFromStartIndex()
        {
            return this.startIndex * 15;
        }

        /// <summary>
        /// Adds one before multiplying, so the result is the minute where the last covered slot
        /// ends. endIndex 7 gives 120, so a shift with slots 4 through 7 runs from 60 to 120: four
        /// slots, or 60 minutes.
        /// </summary>
        public long endMinuteFromEndIndex()
        {
            return (this.endIndex +1) * 15;
        }
    }
}
