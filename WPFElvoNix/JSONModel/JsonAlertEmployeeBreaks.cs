/*
 * Groups break detail entries with two identifying longs from one JSON object; the detail list
 * starts empty, so an absent eoTdyEmpBrkDetailArray key leaves an empty list instead of null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel {

	[Serializable]
	public class JsonAlertEmployeeBreaks {
        [JsonProperty("eoTdyMain")]
	    private long eoTdyMain;
        [JsonProperty("currentPunchPk")]
	    private long currentPunchPk;
        
        [JsonProperty("eoTdyEmpBrkDetailArray")]
        private List<JsonAlertEmployeeBreakDetail> eoTdyEmpBrkDetailArray = new List<JsonAlertEmployeeBreakDetail>();

        public long EoTdyMain {
	        get { return eoTdyMain; }
	        set { eoTdyMain = value; }
	    }
        
        public long CurrentPunchPk {
	        get { return currentPunchPk; }
	        set { currentPunchPk = value; }
	    }

        /// <summary>
        /// The getter hands out the live list, not a copy; the setter swaps in another list.
        /// </summary>
        public List<JsonAlertEmployeeBreakDetail> EoTdyEmpBrkDetailArray {
	        get { return eoTdyEmpBrkDetailArray; }
	        set { eoTdyEmpBrkDetailArray = value; }
	    }
	}
}
