/*
 * Describes one break entry read from JSON: two longs for start and end, who created it and when
 * as strings, and a paid flag, each private field bound to its JSON key and exposed by a plain
 * property.
 */
using System;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel {

	[Serializable]
	public class JsonAlertEmployeeBreakDetail {
        [JsonProperty("primaryKey")]
	    private long primaryKey;

        [JsonProperty("startTime")]
        private long startTime;

        [JsonProperty("endTime")]
        private long endTime;

        [JsonProperty("createdBy")]
        private string createdBy;

        /// <summary>
        /// Kept as the raw JSON string; nothing here parses it into a date.
        /// </summary>
        [JsonProperty("createdAt")]
        private string createdAt;

        [JsonProperty("isPaid")]
	    private bool isPaid;

        public long PrimaryKey {
	        get { return primaryKey; }
	        set { primaryKey = value; }
	    }

        public long StartTime {
	        get { return startTime; }
	        set { startTime = value; }
	    }

        public long EndTime {
	        get { return endTime; }
	        set { endTime = value; }
	    }

        public string CreatedBy {
	        get { return createdBy; }
	        set { createdBy = value; }
	    }

        public string CreatedAt {
	        get { return createdAt; }
	        set { createdAt = value; }
	    }

        public bool IsPaid {
	        get { return isPaid; }
	        set { isPaid = value; }
	    }
	}
}
