/*
 * Carries one JSON response as public fields, each bound by JsonProperty to its key, holding
 * strings, a user list and a free-form map.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WPFElvoNix.JSONModel {
    [Serializable]
    public class JsonApiKeyResponse {
        /// <summary>
        /// Nested values keep whatever types JSON.NET produces for them.
        /// </summary>
        [JsonProperty("selectedObjectHash")]
        public Dictionary<string,Object> selectedObjectHash;
        [JsonProperty("redirectUrl")]
        public string redirectUrl;
        [JsonProperty("apiKey")]
        public string apiKey;
        [JsonProperty("expMgmtUrl")]
        public string expMgmtUrl;
        [JsonProperty("custUserArray")]
        public List<JsonCustUser> custUserArray;
        [JsonProperty("expMgmtAPIKey")]
        public string expMgmtAPIKey;
    }
}
