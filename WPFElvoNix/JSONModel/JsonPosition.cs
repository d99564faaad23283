/*
 * Describes one job position by key, title and color string, read from the JSON keys named in the
 * attributes. JsonStandAloneClockData.GetPositionForPK matches on PrimaryKey, and JsonZipData
 * holds a list of these.
 */
using System;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonPosition
    {
        [JsonProperty(PropertyName = "primaryKey")]
        private Int64 primaryKey;
        [JsonProperty(PropertyName = "positionTitle")]
        private String positionTitle;
        /// <summary>
        /// Stored as the raw string sent; nothing here checks or parses it as a color.
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        private String color;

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

        public string PositionTitle
        {
            get
            {
                return positionTitle;
            }

            set
            {
                positionTitle = value;
            }
        }

        public string Color
        {
            get
            {
                return color;
            }

            set
            {
                color = value;
            }
        }
    }
}
