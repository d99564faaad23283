/*
 * Holds the login reply. Most fields carry a JsonProperty key and are exposed through matching
 * pass-through properties. loggedInUsrHash, customerArray and emailID have no attribute, so
 * Json.NET binds them only through public members under those members' own names: the
 * LoggedInUsrHash and CustomerArray properties and the emailID field. customerArray is the only
 * collection created up front, so CustomerArray is an empty list, not null, until something
 * assigns it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonLoginResponse
    {
        [JsonProperty(PropertyName = "custUserArray")]
        private List<JsonCustUser> custUserArray;
        /// <summary>
        /// This is an int, while the employee keys in the other replies are long, so a value above
        /// int.MaxValue cannot be read into this field.
        /// </summary>
        [JsonProperty(PropertyName = "galtenixUserPK")]
        private int galtenixUserPK;
        private Dictionary<String, Object> loggedInUsrHash;
        [JsonProperty(PropertyName = "expMgmtUrl")]
        private String expMgmtUrl;
        [JsonProperty(PropertyName = "expMgmtAPIKey")]
        private String expMgmtAPIKey;
        [JsonProperty(PropertyName = "apiKey")]
        private String apiKey;
        /// <summary>
        /// The JSON key is the upper-case HWUniqueID, while the field and the HwUniqueId property
        /// use other casing. The attribute is what ties the key to the field.
        /// </summary>
        [JsonProperty(PropertyName = "HWUniqueID")]
        private String hwUniqueID;
        [JsonProperty(PropertyName = "redirectUrl")]
        private String redirectUrl;
        /// <summary>
        /// Same object-valued dictionary shape as in JsonGetCustomerDataResponse, so the same token
        /// types come back from Json.NET.
        /// </summary>
        [JsonProperty(PropertyName = "selectedObjectHash")]
        private Dictionary<String, Object> selectedObjectHash;
        [JsonProperty(PropertyName = "routeUrl")]
        private String routeUrl;
        
        public int GaltenixUserPk
        {
            get
            {
                return galtenixUserPK;
            }

            set
            {
                galtenixUserPK = value;
            }
        }

        public Dictionary<string, object> LoggedInUsrHash
        {
            get
            {
                return loggedInUsrHash;
            }

            set
            {
                loggedInUsrHash = value;
            }
        }

        /// <summary>
        /// Backed by customerArray, which is declared at the end of the class with an empty-list
        /// initializer. Assigning null through this setter makes later reads return null.
        /// </summary>
        public List<JsonCustomer> CustomerArray
        {
            get
            {
                return customerArray;
            }

            set
            {
                customerArray = value;
            }
        }

        public List<JsonCustUser> CustUserArray
        {
            get
            {
                return custUserArray;
            }

            set
            {
                custUserArray = value;
            }
        }
        /// <summary>
        /// A public field with no attribute, so Json.NET uses its own name, emailID, as the JSON
        /// key.
        /// </summary>
        public string emailID;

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

        public string ExpMgmtUrl
        {
            get
            {
                return expMgmtUrl;
            }

            set
            {
                expMgmtUrl = value;
            }
        }

        public string ExpMgmtAPIKey
        {
            get
            {
                return expMgmtAPIKey;
            }

            set
            {
                expMgmtAPIKey = value;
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

        public string RouteUrl
        {
            get
            {
                return routeUrl;
            }

            set
            {
                routeUrl = value;
            }
        }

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

        private List<JsonCustomer> customerArray = new List<JsonCustomer>();

    }
}
