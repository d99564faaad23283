/*
 * Sends the application's HTTP traffic through one lazily created instance from getInstance.
 * SendRequest builds a JSON POST, adds the API key and Basic-auth headers as WPFElvoNixSetup
 * allows, and sorts failures into three outcomes. With no reply it raises OpenGenericDialogBox and
 * returns null. A 401 raises OpenMessageBoxAndLogOut and returns null. Any other error status
 * throws the server's message. DownloadAvatarImage and isServerOnline stand apart and report
 * failure as null or false. BaseUrl starts from the setup's AppUrl; StoreDataUpdater replaces it
 * with the SSO redirect URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using NLog;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix.Helpers
{
    /// <summary>
    /// Sends every request to the server. A lost connection raises OpenGenericDialogBox, a refused
    /// key raises OpenMessageBoxAndLogOut, and a call the server refuses throws its message.
    /// </summary>
    public class HTTPHelper
    {
        public delegate void OpenGenericDialogBoxHandler(string msg, bool isRetryFail);
        public delegate void OpenMessageBoxAndLogOutHandler(string msg);

        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static HTTPHelper instance;

        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;
        public event OpenMessageBoxAndLogOutHandler OpenMessageBoxAndLogOut;

        /// <summary>
        /// Read once, when the single instance is created; later changes to AppUrl do not reach it.
        /// </summary>
        private string baseUrl = WPFElvoNixSetup.GetInstance().AppUrl;

        public static HTTPHelper getInstance()
        {
            if (instance == null)
            {
                instance = new HTTPHelper();
            }
            return instance;
        }

        public string BaseUrl
        {
            get { return baseUrl; }
            set { baseUrl = value; }
        }

        /// <summary>
        /// POSTs {"objectHash": objectHash} to BaseUrl/apiInt/AjaxBean_beanName and returns the
        /// reply's text, or null when there was no usable reply.
        /// </summary>
        public string SendRequest(string beanName, Dictionary<string, object> objectHash)
        {
            var setup = WPFElvoNixSetup.GetInstance();
            // For example, beanName "Login" gives BaseUrl + "/apiInt/AjaxBean_Login".
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + "/apiInt/AjaxBean_" + beanName);
            request.Method = "POST";
            request.ContentType = "application/json";
            var apiKey = NDBManager.GetInstance().DataManager.ApiKey;
            // The key is sent only when the setting is on and a login has stored a key.
            if (setup.ApiKeyEnabled && apiKey != null)
            {
                request.Headers.Add("apiKey", apiKey);
            }
            if (setup.EnableTomcatAuth)
            {
                // Credentials are joined as "user:password", encoded as UTF-8 bytes, then
                // converted to Base64.
                request.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(setup.UserName + ":" + setup.Password)));
            }
            // The hash is always wrapped in one "objectHash" member; a null hash is sent as
            // {"objectHash":null}.
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Dictionary<string, object> { { "objectHash", objectHash } }));
            try
            {
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // GetResponse throws a WebException for error statuses, so only successful replies
                // are read here.
                using (var response = request.GetResponse())
                {
                    var reply = ReadAll(response);
                    if (setup.LogJsonResponses)
                    {
                        logger.Debug(beanName + " replied: " + reply);
                    }
                    return reply;
                }
            }
            catch (WebException e)
            {
                // A null Response means no HTTP answer arrived at all, as with a timeout or a
                // refused connection.
                var response = e.Response as HttpWebResponse;
                if (response == null)
                {
                    logger.Error("No reply from the server to " + beanName, e);
                    if (OpenGenericDialogBox != null)
                    {
                        OpenGenericDialogBox("Connection has been lost. Please try again or wait for system to re-establish the connection.", false);
                    }
                    // Callers must treat null as "nothing to process"; the user has already been
                    // told through the event.
                    return null;
                }
                var message = ErrorMessage(ReadAll(response));
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    if (OpenMessageBoxAndLogOut != null)
                    {
                        OpenMessageBoxAndLogOut(message);
                    }
                    return null;
                }
                // LoginPage, for one, catches this exception and shows its message.
                throw new InvalidOperationException(message, e);
            }
        }

        /// <summary>
        /// Downloads an employee's avatar into the image cache and returns its path, or null.
        /// </summary>
        public string DownloadAvatarImage(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            try
            {
                Directory.CreateDirectory(NDBManager.ImageCacheFolder);
                // Characters that are not allowed in file names become "_", so "a/b.png" is saved
                // as "a_b.png". A later download of the same id overwrites the file.
                var path = Path.Combine(NDBManager.ImageCacheFolder, string.Join("_", id.Split(Path.GetInvalidFileNameChars())));
                // An id starting with "http" is used as a full URL; any other id is taken as
                // relative to BaseUrl/images/.
                var url = id.StartsWith("http") ? id : BaseUrl + "/images/" + id;
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, path);
                }
                return path;
            }
            catch (Exception e)
            {
                // Any failure gives null, and the caller falls back to a bundled image.
                logger.Debug(e, "Avatar " + id + " not downloaded");
                return null;
            }
        }

        /// <summary>
        /// True when anything answers at url, an error status included.
        /// </summary>
        public bool isServerOnline(string url)
        {
            try
            {
                var request = WebRequest.Create(url);
                // Waits at most 5000 ms for an answer.
                request.Timeout = 5000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException e)
            {
                // An error status still proves the server answered. Only a missing response counts
                // as offline, and a URL that is not well formed throws rather than returning
                // false.
                return e.Response != null;
            }
        }

        private static string ReadAll(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Gives the "errorMsg" member when the reply is a JSON object that has one; otherwise it
        /// returns the raw reply text.
        /// </summary>
        private static string ErrorMessage(string reply)
        {
            try
            {
                var error = JsonConvert.DeserializeObject<Dictionary<string, object>>(reply);
                if (error != null && error.ContainsKey("errorMsg"))
                {
                    return error["errorMsg"].ToString();
                }
            }
            catch (JsonException)
            {
            }
            return reply;
        }
    }
}
