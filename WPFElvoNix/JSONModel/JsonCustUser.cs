/*
 * Holds a customer user as read from JSON: manager and owner flags, identity strings, keys and a
 * nested customer object, each bound by the JsonProperty attribute on its private field. Missing
 * string keys leave null, and missing flags leave false.
 */
using Newtonsoft.Json;
using System;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonCustUser
    {
        [JsonProperty("isManager")]
        private Boolean isManager;
        [JsonProperty("isOwner")]
        private Boolean isOwner;
        /// <summary>
        /// Parsed with JsonCustomer's own field attributes, so the defaults declared there apply
        /// inside this object too. This field stays null when the customer key is absent.
        /// </summary>
        [JsonProperty("customer")]
        private JsonCustomer customer;
        /// <summary>
        /// JsonEmployee declares its e-mail key as eMailId, which differs from this one only in
        /// letter case.
        /// </summary>
        [JsonProperty("emailID")]
        private String emailID;
        [JsonProperty("userRole")]
        private String userRole;
        [JsonProperty("primaryKey")]
        private long primaryKey;
        [JsonProperty("lastName")]
        private String lastName;
        [JsonProperty("firstName")]
        private String firstName;
        [JsonProperty("samlUniqueKey")]
        private String samlUniqueKey;
        [JsonProperty("apiKey")]
        private String apiKey;
        [JsonProperty("uniqueKey")]
        private String uniqueKey;

        /// <summary>
        /// Boolean and String are the System type names behind bool and string, so these members
        /// behave the same as the lowercase forms used in other classes.
        /// </summary>
        public Boolean IsManager
        {
            get { return isManager; }
            set { isManager = value; }
        }
        public Boolean IsOwner
        {
            get { return isOwner; }
            set { isOwner = value; }
        }
        public JsonCustomer Customer
        {
            get { return customer; }
            set { customer = value; }
        }
        public String EmailID
        {
            get { return emailID; }
            set { emailID = value; }
        }
        public String UserRole
        {
            get { return userRole; }
            set { userRole = value; }
        }
        public long PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public String LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }
        public String FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }
        public String SamlUniqueKey
        {
            get { return samlUniqueKey; }
            set { samlUniqueKey = value; }
        }
        public String ApiKey
        {
            get { return apiKey; }
            set { apiKey = value; }
        }
        public String UniqueKey
        {
            get { return uniqueKey; }
            set { uniqueKey = value; }
        }
    }
}
