/*
 * Holds the start time and primary key of one open break, each a long bound to its JSON key and
 * exposed by a plain property.
 */
using System;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel {

	[Serializable]
	public class JsonAlertEmployeeOpenBreak {
		[JsonProperty("startTime")]
	    private long startTime;

        [JsonProperty("primaryKey")]
	    private long primaryKey;

        public long StartTime {
	        get { return startTime; }
	        set { startTime = value; }
	    }

        public long PrimaryKey {
	        get { return primaryKey; }
	        set { primaryKey = value; }
	    }
	}
}
