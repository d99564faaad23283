/*
 * Holds the application's runtime settings in one shared object, which is built on the first
 * GetInstance call. The private constructor reads the appSettings section of the configuration
 * file. A field's initializer is overwritten only when its key is present. The constructor then
 * derives the touch keyboard flag and turns API keys on when SSO is enabled. Afterwards callers
 * read and change values through the properties, and setters change only the in-memory copy that
 * every GetInstance caller shares.
 */
using NLog;
using System;
using System.Configuration;
using System.IO;

namespace WPFElvoNix.RaldeLor
{
    public class WPFElvoNixSetup
    {
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Neither this flag nor enablePinLogin is read from configuration, so they change only
        /// through their setters.
        /// </summary>
        private bool biometricsEnabled = true;

        private bool enablePinLogin = true;

        /// <summary>
        /// These initializers are the values used when the matching appSettings key is missing, or
        /// when reading stopped at an earlier key that failed to parse.
        /// </summary>
        private string appUrl = "http://localhost";
        private int httpThreadSleepTimeInSeconds = 45;
        private string userName = "admin";
        private string password = "admin";

        private bool logJsonResponses;

        private bool isTouchKeyboardEnabled;
        private bool isCustomKeyboardEnabled;
        private bool enableTomcatAuth;
        private static WPFElvoNixSetup instance;
        public bool showEmpWithDuplicateFingerPrint;
        private bool isSSOEnabled = true;
        private int screenIdleSeconds = 30;
        private bool apiKeyEnabled = false;
        private bool encryptImages = false;
        private string autoUpdateUrl;

        private WPFElvoNixSetup()
        {
            try
            {
                var appSettings = ConfigurationManager.AppSettings;


                if (appSettings["isCustomKeyboardEnabled"] != null)
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other
                    // text throws FormatException and goes to the catch, which leaves this and
                    // every later setting at its initializer.
                    isCustomKeyboardEnabled = Convert.ToBoolean(appSettings["isCustomKeyboardEnabled"]);
                }
                // The touch keyboard turns on only when the custom keyboard is off and the shared
                // ink folder exists. For example, isCustomKeyboardEnabled set to "true" forces it
                // off whether or not the folder is there.
                if (!isCustomKeyboardEnabled && Directory.Exists(@"c:\Program Files\Common Files\Microsoft Shared\ink\"))
                {
                    isTouchKeyboardEnabled = true;
                }
                else
                {
                    isTouchKeyboardEnabled = false;
                }

                if (appSettings["LogJsonResponses"] != null)
                {
                    logJsonResponses = Convert.ToBoolean(appSettings["LogJsonResponses"]);
                }

                if (appSettings["HttpThreadSleepTimeInSeconds"] != null)
                {
                    // Convert.ToInt32 parses the text using the current culture, so "60" gives 60,
                    // while "abc" or "1.5" throws and ends reading at this key.
                    httpThreadSleepTimeInSeconds = Convert.ToInt32(appSettings["HttpThreadSleepTimeInSeconds"]);
                }

                if (appSettings["screenIdleSeconds"] != null)
                {
                    screenIdleSeconds = Convert.ToInt32(appSettings["screenIdleSeconds"]);
                }


                if (appSettings["url"] != null)
                {
                    appUrl = appSettings["url"];
                }
                if (appSettings["EnableTomcatAuthorization"] != null)
                {
                    enableTomcatAuth = Convert.ToBoolean(appSettings["EnableTomcatAuthorization"]);
                }

                if (appSettings["userName"] != null)
                {
                    userName = appSettings["userName"];
                }

                if (appSettings["password"] != null)
                {
                    password = appSettings["password"];
                }

                if (appSettings["IsSSOEnabled"] != null)
                {
                    isSSOEnabled = Convert.ToBoolean(appSettings["IsSSOEnabled"]);
                }

                if (appSettings["showEmpWithDuplicateFingerPrint"] != null)
                {
                    showEmpWithDuplicateFingerPrint = Convert.ToBoolean(appSettings["showEmpWithDuplicateFingerPrint"]);
                }
                if (appSettings["apiKeyEnabled"] != null)
                {
                    apiKeyEnabled = Convert.ToBoolean(appSettings["apiKeyEnabled"]);
                }
                if (appSettings["encryptImages"] != null)
                {
                    encryptImages = Convert.ToBoolean(appSettings["encryptImages"]);
                }
                if (appSettings["autoUpdateUrl"] != null)
                {
                    autoUpdateUrl = appSettings["autoUpdateUrl"];
                    
                }


                // This runs after all keys are read, so IsSSOEnabled holds the configured value.
                // With SSO on, apiKeyEnabled becomes true even if apiKeyEnabled was configured as
                // "false". Setting IsSSOEnabled after construction does not repeat this step.
                if (IsSSOEnabled)
                {
                    apiKeyEnabled = true;
                }
            }
            catch (Exception e)
            {
                // After an exception the instance is still returned. Fields read before the
                // failing key keep their configured values, the rest keep their initializers, and
                // the SSO step above is skipped.
                logger.Error("ERROR INITIALIZING WPFELVONIX SETUP!", e);
            }
        }

        public static WPFElvoNixSetup GetInstance()
        {
            // The first call runs the constructor and reads configuration once, and later calls
            // return that same object. Setter changes are therefore visible to every caller.
            if (instance == null)
            {
                instance = new WPFElvoNixSetup();
            }
            return instance;
        }

        //Getters and Setters
        public bool BiometricsEnabled
        {
            get { return biometricsEnabled; }
            set { biometricsEnabled = value; }
        }

        public bool EnablePinLogin
        {
            get { return enablePinLogin; }
            set { enablePinLogin = value; }
        }

        public string AppUrl
        {
            get { return appUrl; }
            set { appUrl = value; }
        }

        public int HttpThreadSleepTimeInSeconds
        {
            get { return httpThreadSleepTimeInSeconds; }
            set { httpThreadSleepTimeInSeconds = value; }
        }

        public int ScreenIdleSeconds
        {
            get { return screenIdleSeconds; }
            set { screenIdleSeconds = value; }
        }

        /// <summary>
        /// The logger is static, so replacing it changes where the constructor's error goes if the
        /// instance has not yet been built.
        /// </summary>
        public static NLog.Logger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        public bool LogJsonResponses
        {
            get { return logJsonResponses; }
            set { logJsonResponses = value; }
        }

        public bool IsTouchKeyboardEnabled
        {
            get { return isTouchKeyboardEnabled; }
            set { isTouchKeyboardEnabled = value; }
        }

        public bool EnableTomcatAuth
        {
            get { return enableTomcatAuth; }
            set { enableTomcatAuth = value; }
        }

        public bool IsCustomKeyboardEnabled
        {
            get { return isCustomKeyboardEnabled; }
            set { isCustomKeyboardEnabled = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public bool IsSSOEnabled
        {
            get
            {
                return isSSOEnabled;
            }
            set
            {
                isSSOEnabled = value;
            }
        }

        public bool ApiKeyEnabled
        {
            get { return apiKeyEnabled; }
            set { apiKeyEnabled = value; }
        }

        /// <summary>
        /// This is a fixed value with no backing field or setter, and it is not taken from
        /// configuration.
        /// </summary>
        public bool isShowConfirmDialog
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This is fixed at true in the same way, with no setter and no configuration key.
        /// </summary>
        public bool IsAlertOrderAsColumnOrder
        {
            get
            {
                return true;
            }
        }

        public bool EncryptImages
        {
            get { return encryptImages; }
            set { encryptImages = value; }
        }

        public string AutoUpdateUrl
        {
            get { return autoUpdateUrl; }
            set { autoUpdateUrl = value; }
        }
    }
}
