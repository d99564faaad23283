/*
 * Holds one position's key, active flag, color and title as plain properties over private fields.
 */
using System;

namespace WPFElvoNix.JSONModel {

	[Serializable]
	public class JsonAlertEmployeePosition {
        /// <summary>
        /// No JsonProperty names are given, so JSON.NET binds this type through its public property
        /// names.
        /// </summary>
        private long primaryKey;
		private bool isActive;
        private string color;
        private string positionTitle;

        public long PrimaryKey {
	        get { return primaryKey; }
	        set { primaryKey = value; }
	    }
       
        public bool IsActive {
	        get { return isActive; }
	        set { isActive = value; }
	    }

        public string Color {
	        get { return color; }
	        set { color = value; }
	    }

        public string PositionTitle {
	        get { return positionTitle; }
	        set { positionTitle = value; }
	    }
	}
}
