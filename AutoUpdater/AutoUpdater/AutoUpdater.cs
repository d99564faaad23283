/*
 * Checks a JSON update manifest over HTTP(S) once when Start is called and again every 24 hours,
 * and opens an UpdateFound window when a newer, compatible version is published. Start clears the
 * Updates folder and leftover .ubak backups, arms an auto-resetting timer and runs the first check
 * on a BackgroundWorker; the timer handler repeats the same check. Both checks store the entry
 * assembly's version in the static InstalledVersion, which isCompatibleVersion then reads. The
 * window runs on its own STA thread with its own dispatcher, separate from the host application's
 * UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Cache;
using System.Windows.Threading;
using NLog;
using System.Reflection;
using System.Threading;
using System.Timers;
using AutoUpdater.UI;
using LoadingControl.Control;
using Newtonsoft.Json;

namespace AutoUpdater
{
    /// <summary>
    /// Manifest shape that Json.NET fills from the update URL, matching JSON keys to these field
    /// names. latestVersion and each compatibleVersions entry must parse as System.Version.
    /// downloadLink and setupFileName serve 64-bit operating systems, and the X86 variants serve
    /// the rest. sha256Hash is compared as hex, ignoring case, and updateType selects PATCH or
    /// SETUP handling in UpdateFound.
    /// </summary>
    public class AutoUpdateObject
    {
        public string title;
        public List<String> releaseNotes;
        public string latestVersion;
        public String downloadLink;
        public String downloadLinkX86;
        public String applicationName;
        public String assemblyName;
        public String updateType;
        public String setupFileName;
        public String setupFileNameX86;
        public String sha256Hash;
        public String publishTimeStamp;
        public bool isRequiredUpdate;
        public List<String> compatibleVersions;
    }

    public static class AutoUpdater
    {
        private static string updateUrl;

        private static Logger logger = LogManager.GetCurrentClassLogger();
        internal static Version CurrentVersion;
        /// <summary>
        /// Set at the start of each check from the entry assembly; isCompatibleVersion reads it, so
        /// it must be assigned before that call.
        /// </summary>
        internal static Version InstalledVersion;
        private static string DownloadedUpdateFilePath;

        // Set a timer that will fire once per day .
        static System.Timers.Timer aTimer;

        /// <summary>
        /// Must run before Restart, which reuses the URL stored here. The folders are cleared
        /// first, so an exception from CleanupUpdatesDir, such as a locked leftover file, leaves
        /// Start before the timer exists. The first check runs on a worker thread, so the caller
        /// does not wait for the network.
        /// </summary>
        public static void Start(string url)
        {
            updateUrl = url;
            CleanupUpdatesDir();
            CleanupUpdateBackupFiles();
            // Start timer. The timer will fire every 24 hours
            //86,400,000 ms in 24 hours
            aTimer = new System.Timers.Timer(86400000);
            aTimer.AutoReset = true;
            aTimer.Elapsed += (new ElapsedEventHandler(ATimer_Elapsed));
            aTimer.Enabled = true;
            aTimer.Start();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += BackgroundWorker_DoWork;
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Stops the running timer and starts the update check again
        /// </summary>
        public static void Restart()
        {
            // Acts only while a timer is running; before Start it does nothing. Start then clears
            // the folders, arms a fresh 24-hour timer and checks at once, so the next periodic
            // check is counted from now.
            if (aTimer != null && aTimer.Enabled)
            {
                aTimer.Stop();
                aTimer.Enabled = false;
                aTimer.Close();
                aTimer.Dispose();
                Start(updateUrl);
            }
        }

        /// <summary>
        /// ATimer_Elapsed gets called when the timer fires every 'n' Hours
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void ATimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread at each tick and performs the same check as
            // BackgroundWorker_DoWork. The protocol setting is process-wide and applies to every
            // later request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls 
                | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            string jsonResult = "";
           
            Assembly assembly = Assembly.GetEntryAssembly();
            InstalledVersion = assembly.GetName().Version;
            if (updateUrl.StartsWith("http://") || updateUrl.StartsWith("https://"))
            {
                //DownLoad to get json Object
                logger.Debug("Download update json from " + updateUrl);
                WebRequest webRequest = WebRequest.Create(updateUrl);
                // NoCacheNoStore sends every check to the server, so a manifest changed since the
                // last check is seen.
                webRequest.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                try
                {
                    using (WebResponse response = webRequest.GetResponse())
                    {
                        // Display the response content or store it
                        Stream receiveStream = response.GetResponseStream();
                        using (StreamReader readStream = new StreamReader(receiveStream))
                        {
                            jsonResult = readStream.ReadToEnd();
                        }

                        AutoUpdateObject updateObject = JsonConvert.DeserializeObject<AutoUpdateObject>(jsonResult);
                        var latestVersion = new Version(updateObject.latestVersion);
                        if (latestVersion > InstalledVersion&&isCompatibleVersion(updateObject))
                        {
                            logger.Debug("Compatible versions found. Showing UpdateForm");
                            // WPF windows need an STA thread. The DispatcherSynchronizationContext
                            // lets the window's BackgroundWorker report completion on this thread.
                            // ShowDialog blocks until the window closes, the Closed handler queues
                            // a dispatcher shutdown, and Dispatcher.Run then processes it and
                            // returns, so the thread ends.
                            ThreadStart newGuiThread = delegate
                            {
                                SynchronizationContext.SetSynchronizationContext(
                                    new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));

                                var updateForm = new UpdateFound(updateObject);

                                updateForm.Closed += (s, v) => { Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background); };
                                updateForm.ShowDialog();
                                Dispatcher.Run();
                            };

                            Thread newGuiThreadThread = new Thread(newGuiThread);
                            newGuiThreadThread.SetApartmentState(ApartmentState.STA);
                            // As a background thread, an open update window does not keep the
                            // process alive once the host's foreground threads finish.
                            newGuiThreadThread.IsBackground = true;
                            newGuiThreadThread.Start();
                        
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Network, parsing and version errors are only logged; the next tick tries
                    // again.
                    logger.Error("Error Reading update Url ", ex);

                }

            }

        }


       /// <summary>
       /// This will get called on App Launch
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private static void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This is the launch-time copy of the timer check and runs once from Start, so any
            // change to the check must be made in both methods.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            string jsonResult = "";
           
            Assembly assembly = Assembly.GetEntryAssembly();
            InstalledVersion = assembly.GetName().Version;
            if (updateUrl.StartsWith("http://") || updateUrl.StartsWith("https://"))
            {
                //DownLoad to get json Object
                logger.Debug("Download update json from " + updateUrl);
                WebRequest webRequest = WebRequest.Create(updateUrl);
                webRequest.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                try
                {
                    using (WebResponse response = webRequest.GetResponse())
                    {
                        // Display the response content or store it
                        Stream receiveStream = response.GetResponseStream();
                        using (StreamReader readStream = new StreamReader(receiveStream))
                        {
                            jsonResult = readStream.ReadToEnd();
                        }

                        AutoUpdateObject updateObject = JsonConvert.DeserializeObject<AutoUpdateObject>(jsonResult);
                        var latestVersion = new Version(updateObject.latestVersion);
                        if (latestVersion > InstalledVersion && isCompatibleVersion(updateObject))
                        {
                            logger.Debug("Compatible versions found. Showing UpdateForm");
                            ThreadStart newGuiThread = delegate
                            {
                                SynchronizationContext.SetSynchronizationContext(
                                    new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));

                                var updateForm = new UpdateFound(updateObject);

                                updateForm.Closed += (s, v) => { Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background); };
                                updateForm.ShowDialog();
                                Dispatcher.Run();
                            };

                            Thread newGuiThreadThread = new Thread(newGuiThread);
                            newGuiThreadThread.SetApartmentState(ApartmentState.STA);
                            newGuiThreadThread.IsBackground = true;
                            newGuiThreadThread.Start();

                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Error Reading update Url ", ex);

                }

            }

        }

        /// <summary>
        /// Do some Cleanup Before proceeding
        /// </summary>
        private static void CleanupUpdatesDir()
        {
            //Create an Updates Folder
            if (!Directory.Exists("Updates"))
            {
                Directory.CreateDirectory("Updates");
            }
            else //delete all leftover files and folders
            {
                // "Updates" resolves against the current working directory, the same folder
                // UpdateFound uses for downloading and extraction. Files go first, then each
                // subfolder recursively, which leaves the folder empty.
                DirectoryInfo dInfo = new DirectoryInfo("Updates");
                FileInfo[] files = dInfo.GetFiles();

                foreach (FileInfo temp in files)
                {
                    temp.Delete();

                }

                DirectoryInfo[] dirs = dInfo.GetDirectories();
                foreach (DirectoryInfo temp in dirs)
                {
                    temp.Delete(true);

                }
            }
        }

        
        /// <summary>
        /// Patch upgrade copies the files and creates backup
        /// 
        /// </summary>
        private static void CleanupUpdateBackupFiles()
        {
            try
            {

                // Searches next to the running executable, not in the working directory, because
                // ApplyPatchAndRestartApplication renames replaced files and the old executable to
                // *.ubak there. Those files could not be deleted while the old process held them.
                // A failure is logged, and startup continues.
                Process currentProc = Process.GetCurrentProcess();
                String currentProcName = currentProc.MainModule.FileName;
                FileInfo procFileInfo = new FileInfo(currentProcName);
                DirectoryInfo currentDir =
                    new DirectoryInfo(procFileInfo.DirectoryName);
                var ubakFiles = currentDir.GetFiles("*.ubak");
                foreach (FileInfo ubakFile in ubakFiles)
                {
                    ubakFile.Delete();
                }
            }
            catch (Exception e)
            {
                logger.Error("Error Cleaning up backup files ",e);
            }
        }

        //Checks if the installed version is compatible
        private static bool isCompatibleVersion(AutoUpdateObject upObject)
        {
            // A missing or empty list means the update applies to any installed version.
            if (upObject.compatibleVersions == null || upObject.compatibleVersions.Count ==0)
            {
                return true;
            }
            foreach (String cVersion in upObject.compatibleVersions)
            {
                var compatibleVersion = new Version(cVersion);
                if (InstalledVersion == compatibleVersion)
                {
                    return true;
                }
                
            }
            return false;

        }

        public static string DownloadedUpdateFilePath1
        {
            get { return DownloadedUpdateFilePath; }
            set { DownloadedUpdateFilePath = value; }
        }
    }
}
