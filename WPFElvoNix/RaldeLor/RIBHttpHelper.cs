using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;

namespace WPFElvoNix.RaldeLor
{
    /// <summary>
    /// The server's calls, one method each. A method returns null when there was no reply (the
    /// HTTP layer has already told the user) and throws the server's message when it refused.
    /// </summary>
    public class RIBHttpHelper
    {
        private static RIBHttpHelper instance;

        private JsonLoginResponse loginResponse;

        public static RIBHttpHelper GetInstance()
        {
            if (instance == null)
            {
                instance = new RIBHttpHelper();
            }
            return instance;
        }

        /// <summary>
        /// The reply of the last successful login.
        /// </summary>
        public JsonLoginResponse LoginResponse
        {
            get { return loginResponse; }
        }

        private static T Post<T>(string beanName, Dictionary<string, object> objectHash) where T : class
        {
            var reply = HTTPHelper.getInstance().SendRequest(beanName, objectHash);
            return reply == null ? null : JsonConvert.DeserializeObject<T>(reply);
        }

        private static long SelectedSitePk
        {
            get { return NDBManager.GetInstance().DataManager.SelectedAppSite.PrimaryKey; }
        }

        /// <summary>
        /// Logs in at the SSO server (the configured url). isAutoLogin tells the server that a stored
        /// login is being resumed rather than typed in.
        /// </summary>
        public bool doSSOLogin(string emailId, string passwordHash, bool isAutoLogin)
        {
            return Login("validateSSOLogin", emailId, passwordHash, isAutoLogin) != null;
        }

        public JsonLoginResponse doLogin(string emailId, string passwordHash)
        {
            return Login("doLogin", emailId, passwordHash, false);
        }

        /// <summary>
        /// Keeps the reply's keys and URLs, and lists each user's customer with that user's key and
        /// email.
        /// </summary>
        private JsonLoginResponse Login(string beanName, string emailId, string passwordHash, bool isAutoLogin)
        {
            HTTPHelper.getInstance().BaseUrl = WPFElvoNixSetup.GetInstance().AppUrl;
            var response = Post<JsonLoginResponse>(beanName, new Dictionary<string, object>
            {
                { "emailID", emailId }, { "password", passwordHash }, { "isAutoLogin", isAutoLogin }
            });
            if (response == null)
            {
                return null;
            }
            var dataManager = NDBManager.GetInstance().DataManager;
            dataManager.ApiKey = response.ApiKey;
            dataManager.LogServerUrl = response.ExpMgmtUrl;
            dataManager.LogServerApiKey = response.ExpMgmtAPIKey;
            dataManager.GaltenixUserPk = response.GaltenixUserPk;
            dataManager.SelectedObjectHash = response.SelectedObjectHash;
            NDBManager.GetInstance().HwUniqueId = response.HwUniqueId;
            response.CustomerArray = (response.CustUserArray ?? new List<JsonCustUser>()).Select(user =>
            {
                user.Customer.ApiKey = user.ApiKey;
                user.Customer.CustUserEmailId = user.EmailID;
                return user.Customer;
            }).ToList();
            loginResponse = response;
            return response;
        }

        /// <summary>
        /// The SSO server's answer for a customer already chosen: where its app lives and its key.
        /// </summary>
        public JsonGetSSOResponse GetSSOResponseCustomerAlreadySelected(string custPk)
        {
            var response = Post<JsonGetSSOResponse>("getSSOResponse", new Dictionary<string, object> { { "custPK", custPk } });
            if (response != null)
            {
                NDBManager.GetInstance().DataManager.ApiKey = response.ApiKey;
                NDBManager.GetInstance().DataManager.SelectedObjectHash = response.SelectedObjectHash;
            }
            return response;
        }

        /// <summary>
        /// The customer's stores and display settings; the time format and the notes flag are kept.
        /// </summary>
        public JsonGetCustomerDataResponse GetCustomerData(long custPk)
        {
            var response = Post<JsonGetCustomerDataResponse>("getCustomerData", new Dictionary<string, object> { { "custPK", custPk } });
            if (response != null)
            {
                var dataManager = NDBManager.GetInstance().DataManager;
                dataManager.TimeFormat = response.TimeFormat;
                dataManager.ShowNotesOnPunchInPunchOut = response.ShowNotesOnPunchIn || response.ShowNotesOnPunchOut;
            }
            return response;
        }

        public JsonStandAloneClockData GetClockData()
        {
            return Post<JsonStandAloneClockData>("getStandAloneClockData", new Dictionary<string, object> { { "sitePK", SelectedSitePk } });
        }

        public JsonPinAuthenticationResponse authenticatePin(string pin)
        {
            return Post<JsonPinAuthenticationResponse>("authenticatePin", new Dictionary<string, object> { { "sitePK", SelectedSitePk }, { "pin", pin } });
        }

        public JsonAlertEmployee getAlertEmployee(long empPk)
        {
            var response = Post<JsonEmpResponse>("getAlertEmployee", new Dictionary<string, object> { { "sitePK", SelectedSitePk }, { "empPK", empPk } });
            return response == null ? null : response.Emp;
        }

        public JsonAlertEmployee punchIn(long empPk)
        {
            return PunchCall("punchIn", empPk, new Dictionary<string, object>());
        }

        public JsonAlertEmployee punchOut(long empPk, string notes, double tips)
        {
            return PunchCall("punchOut", empPk, new Dictionary<string, object> { { "notes", notes }, { "tips", tips } });
        }

        public JsonAlertEmployee startBreak(long empPk)
        {
            return PunchCall("startBreak", empPk, new Dictionary<string, object>());
        }

        public JsonAlertEmployee endBreak(long empPk)
        {
            return PunchCall("endBreak", empPk, new Dictionary<string, object>());
        }

        /// <summary>
        /// A punch or break call; the reply is the employee as it stands afterwards.
        /// </summary>
        private static JsonAlertEmployee PunchCall(string beanName, long empPk, Dictionary<string, object> objectHash)
        {
            objectHash.Add("sitePK", SelectedSitePk);
            objectHash.Add("empPK", empPk);
            var response = Post<JsonEmpResponse>(beanName, objectHash);
            return response == null ? null : response.Emp;
        }

        /// <summary>
        /// The stored fingerprint details of the given employees, keyed by employee.
        /// </summary>
        public Dictionary<long, JsonBiometricDetail> getUpdatedBiometricDetailOnDevice(List<long> empPkList)
        {
            return Post<Dictionary<long, JsonBiometricDetail>>("getUpdatedBiometricDetailOnDevice", new Dictionary<string, object> { { "empPKArray", empPkList } });
        }

        public JsonBiometricDetail createBiometricDetail(long empPk, string detailString)
        {
            return Post<JsonBiometricDetail>("createBiometricDetail", new Dictionary<string, object> { { "empPK", empPk }, { "detailString", detailString } });
        }

        public JsonBiometricDetail updateBiometricDetail(long detailPk, string detailString)
        {
            return Post<JsonBiometricDetail>("updateBiometricDetail", new Dictionary<string, object> { { "primaryKey", detailPk }, { "detailString", detailString } });
        }
    }
}
