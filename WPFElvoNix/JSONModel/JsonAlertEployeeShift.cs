/*
 * Holds one shift as read by Json.NET, with each private field bound to its JSON key by an
 * attribute, so the public property names can differ from the key names. The two dates go through
 * RIBBusiDateConverter instead of Json.NET's own date handling. Besides the stored startMinute and
 * endMinute, two methods compute minutes from the slot indexes. They read only startIndex and
 * endIndex and never update the stored minute fields, so the two pairs can disagree.
 */
using Newtonsoft.Json;
using System;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonAlertEployeeShift
    {
        [JsonProperty("primaryKey")]
        private long primaryKey;
        [JsonProperty("startMinute")]
        private long startMinute;
        [JsonProperty("endMinute")]
        private long endMinute;
        /// <summary>
        /// Both date fields use RIBBusiDateConverter, so a change to that converter affects both
        /// fields.
        /// </summary>
        [JsonConverter(typeof(RIBBusiDateConverter))]
        [JsonProperty("busiDate")]
        private DateTime busiDate;
        [JsonProperty("eoSchDayMain_busiDate")]
        [JsonConverter(typeof(RIBBusiDateConverter))]
        private DateTime eoSchDayMain_busiDate;
        [JsonProperty("startIndex")]
        private int startIndex;
        [JsonProperty("endIndex")]
        private int endIndex;
        [JsonProperty("breakMnts")]
        private long breakMnts;
        /// <summary>
        /// Starts at -1, so a payload without the eoLkJobPosition key can be told apart from one
        /// that sends 0.
        /// </summary>
        [JsonProperty("eoLkJobPosition")]
        private long eoLkJobPosition = -1;
        /// <summary>
        /// This text stays when the key is absent; an explicit null in the JSON replaces it with
        /// null under Json.NET's default null handling.
        /// </summary>
        [JsonProperty("shiftNotes")]
        private string shiftNotes = "No Shift Notes Available.";

        public string ShiftNotes
        {
            get { return shiftNotes; }
            set { shiftNotes = value; }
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

        public long StartMinute
        {
            get
            {
                return startMinute;
            }

            set
            {
                startMinute = value;
            }
        }

        public long EndMinute
        {
            get
            {
                return endMinute;
            }

            set
            {
                endMinute = value;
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

        public DateTime EoSchDayMainBusiDate
        {
            get
            {
                return eoSchDayMain_busiDate;
            }

            set
            {
                eoSchDayMain_busiDate = value;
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

        /// <summary>
        /// Multiplies the start index by 15, so startIndex 4 gives 60. The product is computed as
        /// an int and then widened to long.
        /// </summary>
        public long startMinuteFromStartIndex()
        {
            return startIndex * 15;
        }

        /// <summary>
        /// Adds one before multiplying, so the end index counts as a whole slot: endIndex 7 gives
        /// (7 + 1) * 15 = 120, and indexes 4 to 7 span 60 to 120.
        /// </summary>
        public long endMinuteFromEndIndex()
        {
            return (endIndex + 1) * 15;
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
    }
}
