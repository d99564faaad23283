/*
 * Holds an SSO response as read from JSON: a redirect URL, an API key, a hardware ID string and a
 * loosely typed map, each bound by the attribute on its private field.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonGetSSOResponse
    {
        /// <summary>
        /// The values are declared as object, so Json.NET fills nested JSON objects and arrays with
        /// its own token types and plain values with CLR primitives. Readers must cast or convert
        /// each entry.
        /// </summary>
        [JsonProperty("selectedObjectHash")]
        private Dictionary<string, object> selectedObjectHash;
        [JsonProperty("redirectUrl")]
        private string redirectUrl;
        [JsonProperty("apiKey")]
        private string apiKey;
        /// <summary>
        /// The key is HWUniqueID in capitals, while the property is named HwUniqueId.
        /// </summary>
        [JsonProperty("HWUniqueID")]
        private string hwUniqueID;

        public Dictionary<string, object> SelectedObjectHash
        {
            get
            {
                return selectedObjectHash;
            }

            set
            {
                selectedObjectHash = value;
            }
        }

        public string RedirectUrl
        {
            get
            {
                return redirectUrl;
            }

            set
            {
                redirectUrl = value;
            }
        }

        public string ApiKey
        {
            get
            {
                return apiKey;
            }

            set
            {
                apiKey = value;
            }
        }

        public string HwUniqueId
        {
            get
            {
                return hwUniqueID;
            }

            set
            {
                hwUniqueID = value;
            }
        }
    }
}
