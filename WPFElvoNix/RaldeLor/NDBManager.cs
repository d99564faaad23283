using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NLog;
using WPFElvoNix.DataModel.App;

namespace WPFElvoNix.RaldeLor
{
    /// <summary>
    /// Holds the stored state. Save writes the DataManager and the fingerprint cache to files
    /// beside the program and GetInstance loads them, so a restart resumes the chosen store.
    /// </summary>
    public class NDBManager
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static readonly object lockObject = new object();
        private static NDBManager instance;

        private static readonly string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataManager.dat");
        private static readonly string fingerPrintFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FingerPrintCache.dat");
        private static readonly string autoLoginFlagFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoLogin.flag");
        public static readonly string ImageCacheFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImageCache");

        private DataManager dataManager;
        private RIBFingerPrintCache fingerPrintCache;
        private string hwUniqueId;

        private NDBManager()
        {
            dataManager = Load<DataManager>(dataFile) ?? new DataManager();
            fingerPrintCache = Load<RIBFingerPrintCache>(fingerPrintFile) ?? new RIBFingerPrintCache();
        }

        public static NDBManager GetInstance()
        {
            lock (lockObject)
            {
                if (instance == null)
                {
                    instance = new NDBManager();
                }
                return instance;
            }
        }

        public DataManager DataManager
        {
            get { return dataManager; }
        }

        public RIBFingerPrintCache FingerPrintCache
        {
            get { return fingerPrintCache; }
        }

        public string HwUniqueId
        {
            get { return hwUniqueId; }
            set { hwUniqueId = value; }
        }

        /// <summary>
        /// The server turns auto-login on for the store; the flag file outlives the data files.
        /// </summary>
        public bool IsAutoLoginEnabled
        {
            get { return File.Exists(autoLoginFlagFile); }
        }

        public void HandleAutoLoginFileFlag(bool isEnabled)
        {
            if (isEnabled && !File.Exists(autoLoginFlagFile))
            {
                File.WriteAllText(autoLoginFlagFile, string.Empty);
            }
            else if (!isEnabled && File.Exists(autoLoginFlagFile))
            {
                File.Delete(autoLoginFlagFile);
            }
        }

        public void Save()
        {
            lock (lockObject)
            {
                Store(dataFile, dataManager);
                Store(fingerPrintFile, fingerPrintCache);
            }
        }

        /// <summary>
        /// Removes the data files and the downloaded avatars; the kiosk starts empty.
        /// </summary>
        public void DeleteAllData()
        {
            lock (lockObject)
            {
                File.Delete(dataFile);
                File.Delete(fingerPrintFile);
                dataManager = new DataManager();
                fingerPrintCache = new RIBFingerPrintCache();
                hwUniqueId = null;
            }
            DeleteImageCache();
        }

        /// <summary>
        /// Removes the downloaded avatars and forgets their paths, so they are fetched again.
        /// </summary>
        public void DeleteImageCache()
        {
            lock (lockObject)
            {
                if (Directory.Exists(ImageCacheFolder))
                {
                    Directory.Delete(ImageCacheFolder, true);
                }
                dataManager.EmployeeImageUrl.Clear();
                if (File.Exists(dataFile))
                {
                    Store(dataFile, dataManager);
                }
            }
        }

        /// <summary>
        /// True while another handle still holds the data file open.
        /// </summary>
        public bool IsDBFilesLocked()
        {
            try
            {
                using (File.Open(dataFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }

        private static void Store(string file, object data)
        {
            using (var stream = File.Create(file))
            {
                new BinaryFormatter().Serialize(stream, data);
            }
        }

        private static T Load<T>(string file) where T : class
        {
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    return new BinaryFormatter().Deserialize(stream) as T;
                }
            }
            catch (Exception e)
            {
                // Warn, not Error: the log target reads this instance, which is still being built.
                logger.Warn(e, "Error loading " + file);
                return null;
            }
        }
    }
}
