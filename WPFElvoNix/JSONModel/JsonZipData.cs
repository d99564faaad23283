/*
 * Groups integer settings by name together with a list of JsonPosition entries. The fields have no
 * JsonProperty attribute, so Json.NET binds through the GlobalSettings and PositionArray
 * properties by their names. Every value in the settings dictionary must be an integer.
 */
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonZipData
    {
        private Dictionary<String, int> globalSettings;
        private List<JsonPosition> positionArray;

        public Dictionary<String, int> GlobalSettings
        {
            get
            {
                return globalSettings;
            }

            set
            {
                globalSettings = value;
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
    }
}
