/*
 * Holds an employee's availability as a primary key plus a map whose keys and values are both kept
 * as strings exactly as sent. The map stays null when its key is missing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonEmployeeAvailability
    {
        [JsonProperty("primaryKey")]
        private long primaryKey;
        [JsonProperty("empAvalMap")]
        private Dictionary<string, string> empAvalMap;

        public long PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public Dictionary<string, string> EmpAvalMap
        {
            get { return empAvalMap; }
            set { empAvalMap = value; }
        }
    }
}
