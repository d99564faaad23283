/*
 * Holds one site as read from JSON, including its labor law settings, and adds a few values the
 * JSON does not supply. parentCustomer and displayCityName are private and have no JsonProperty
 * attribute, so Json.NET leaves them unset and other code has to assign ParentCustomer. The server
 * time exists twice: serverTime is the raw long from JSON with a getter only, and ServerDateTime
 * is backed by a static field that all instances share and that is not filled from serverTime
 * here. DisplayCityName is computed from city on each read.
 */
using Newtonsoft.Json;
using System;

namespace WPFElvoNix.JSONModel
{
    [Serializable]
    public class JsonCustomerAppSite
    {
        [JsonProperty("primaryKey")]
        private long primaryKey;
        [JsonProperty("fax")]
        private int fax;
        [JsonProperty("isGetStartedCompleted")]
        private bool isGetStartedCompleted;
        [JsonProperty("state")]
        private String state;
        /// <summary>
        /// The fields OffSet and OffSetMs keep the capitalized JSON key names, so their properties
        /// are named OffSet1 and OffSetMs1, because C# does not allow a property and a field of the
        /// same class to share a name.
        /// </summary>
        [JsonProperty("OffSet")]
        private double OffSet;
        [JsonProperty("OffSetMs")]
        private long OffSetMs;
        [JsonProperty("fullTimeZone")]
        private String fullTimeZone;
        /// <summary>
        /// minWage is an int here, while the labor law object's minWage is a long; the two come
        /// from different JSON objects.
        /// </summary>
        [JsonProperty("minWage")]
        private int minWage;
        [JsonProperty("textDescription")]
        private String textDescription;
        [JsonProperty("phoneNumber")]
        private String phoneNumber;
        [JsonProperty("city")]
        private String city;
        [JsonProperty("addressLine1")]
        private String addressLine1;
        [JsonProperty("id")]
        private String id;
        [JsonProperty("isActive")]
        private bool isActive;
        [JsonProperty("timezone")]
        private String timezone;
        [JsonProperty("title")]
        private String title;
        [JsonProperty("zipCode")]
        private String zipCode;
        [JsonProperty("laborLaws")]
        private JsonCustomerAppSiteLaborLaws laborLaws;
        [JsonProperty("useBiometrics")]
        private bool useBiometrics;
        [JsonProperty("usePin")]
        private bool usePin;

        private JsonCustomer parentCustomer;
        private String displayCityName;
        [JsonProperty("serverTime")]
        private long serverTime;

        /// <summary>
        /// Static, so assigning ServerDateTime on any site changes what getServerTime returns on
        /// every site. Until something assigns it, its value is DateTime.MinValue.
        /// </summary>
        public static DateTime serverDateTime;

        public long ServerTime
        {
            get
            {
                return this.serverTime;
            }
        }

        public DateTime ServerDateTime
        {
            get
            {
                return serverDateTime;
            }
            set
            {
                serverDateTime = value;
            }
        }

        /// <summary>
        /// Returns the shared static value, not serverTime.
        /// </summary>
        public DateTime getServerTime()
        {
            return this.ServerDateTime;
        }
        public long PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public int Fax
        {
            get { return fax; }
            set { fax = value; }
        }
        public bool IsGetStartedCompleted
        {
            get { return isGetStartedCompleted; }
            set { isGetStartedCompleted = value; }
        }
        public String State
        {
            get { return state; }
            set { state = value; }
        }
        public double OffSet1
        {
            get { return OffSet; }
            set { OffSet = value; }
        }
        public long OffSetMs1
        {
            get { return OffSetMs; }
            set { OffSetMs = value; }
        }
        public String FullTimeZone
        {
            get { return fullTimeZone; }
            set { fullTimeZone = value; }
        }
        public int MinWage
        {
            get { return minWage; }
            set { minWage = value; }
        }
        public String TextDescription
        {
            get { return textDescription; }
            set { textDescription = value; }
        }
        public String PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; }
        }
        public String City
        {
            get { return city; }
            set { city = value; }
        }

        /// <summary>
        /// The getter returns the result of StoreCityName, while the setter writes city. After
        /// setting "Paris", a read returns "Paris ," and City returns "Paris".
        /// </summary>
        public String DisplayCityName
        {
            get { return StoreCityName(); }
            set { city = value; }
        }
        public String AddressLine1
        {
            get { return addressLine1; }
            set { addressLine1 = value; }
        }
        public String Id
        {
            get { return id; }
            set { id = value; }
        }
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }
        public String Timezone
        {
            get { return timezone; }
            set { timezone = value; }
        }
        public String Title
        {
            get { return title; }
            set { title = value; }
        }
        public String ZipCode
        {
            get { return zipCode; }
            set { zipCode = value; }
        }
        public JsonCustomerAppSiteLaborLaws LaborLaws
        {
            get { return laborLaws; }
            set { laborLaws = value; }
        }

        public JsonCustomer ParentCustomer
        {
            get { return parentCustomer; }
            set { parentCustomer = value; }
        }

        public bool UseBiometrics
        {
            get { return useBiometrics; }
            set { useBiometrics = value; }
        }

        public bool UsePin
        {
            get { return usePin; }
            set { usePin = value; }
        }

        /// <summary>
        /// Appends a space and a comma when city holds any non-blank text, and caches the result in
        /// displayCityName. For a null, empty or whitespace-only city it returns city unchanged, so
        /// the caller gets null, "" or the spaces back.
        /// </summary>
        public String StoreCityName()
        {
            if (!string.IsNullOrWhiteSpace(city))
            {
                displayCityName = city + " ,";
                return displayCityName;
            }

            return city;

        }
    }
}
