using Newtonsoft.Json;
using System;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix.JSONModel
{
    /// <summary>
    /// Business account record. avatarImage, apiKey and custUserEmailId have no JsonProperty and
    /// are private, so they are not read from JSON and are set only through their properties.
    /// </summary>
    [Serializable]
    public class JsonCustomer
    {
        [JsonProperty("primaryKey")]
        private long primaryKey;
        [JsonProperty("orgName")]
        private String orgName;
        [JsonProperty("objLogoUrl")]
        private String objLogoUrl = "pack://application:,,,/Resources/avatar.png";
        /// <summary>
        /// The JSON key imgUrl fills objUrl, and the key objUrl fills objUrl1. The field names do
        /// not match the wire keys.
        /// </summary>
        [JsonProperty("imgUrl")]
        private String objUrl = "pack://application:,,,/Resources/customerAvatar.png";
        [JsonProperty("objUrl")]
        private String objUrl1 = "pack://application:,,,/Resources/customerAvatar.png";
        [JsonProperty("useStandAloneClock")]
        private bool useStandAloneClock;
        [JsonProperty("emailID")]
        private String emailID;
        /// <summary>
        /// The wire key is isElvoNixExistReset. The value stays true when the key is missing.
        /// </summary>
        [JsonProperty("isElvoNixExistReset")]
        private bool isElvoNixExist = true;

        private String avatarImage;
        private String apiKey;
        private String custUserEmailId;

        public long PrimaryKey
        {
            get { return primaryKey; }
            set { primaryKey = value; }
        }
        public String OrgName
        {
            get { return orgName; }
            set { orgName = value; }
        }

        public String CustUserEmailId
        {
            get { return custUserEmailId; }
            set { custUserEmailId = value; }
        }
        public String EmailID
        {
            get { return emailID; }
            set { emailID = value; }
        }
        public String ApiKey
        {
            get { return apiKey; }
            set { apiKey = value; }
        }
        public String ObjLogoUrl
        {
            get { return objLogoUrl; }
            set { objLogoUrl = value; }
        }

        /// <summary>
        /// The getter picks a field based on the current SSO setting in WPFElvoNixSetup, so its
        /// result can change at run time. The setter always writes objUrl, so with SSO on a value
        /// that was set is not the one read back.
        /// </summary>
        public String ObjUrl
        {
            get {
                return (WPFElvoNixSetup.GetInstance().IsSSOEnabled) ? objUrl1 : objUrl;
            }
            set { objUrl = value; }
        }
        public String AvatarImage
        {
            get { return avatarImage; }
            set { avatarImage = value; }
        }
        public bool UseStandAloneClock
        {
            get { return useStandAloneClock; }
            set { useStandAloneClock = value; }
        }

        public bool IsElvoNixExist
        {
            get { return isElvoNixExist; }
            set { this.isElvoNixExist = value; }
        }
    }
}
