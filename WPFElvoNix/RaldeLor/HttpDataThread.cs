/*
 * Polls the server on a repeating timer and copies the returned clock data into the shared
 * NDBManager state: display time, feature flags and an employee cache keyed by PrimaryKey. Each
 * fetch first marks employees whose SaveNo differs from the previous cache, or who are new with a
 * positive SaveNo, in FingerPrintCache.UpdatedBiometricEmpList. It then clears and rebuilds the
 * cache from the three alert lists, resolving avatars along the way. Finally it syncs biometric
 * details for the cached employees, saves, and empties the updated list. A static lock serializes
 * fetches from timer ticks and direct calls.
 */
using System;
using System.Threading;
using System.Timers;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using Timer = System.Timers.Timer;

namespace WPFElvoNix.RaldeLor
{
    /// <summary>
    /// Owns the polling timer; construct it, subscribe to OnBiometricsFlagChanged if needed, then
    /// call Start and later Stop.
    /// </summary>
    public class HttpDataThread
    {
        public delegate void BiometricsFlagChangedHandler(bool changed);

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static, so fetches are serialized across every instance, not just within one.
        /// </summary>
        private static readonly object lockObject = new object();

        private volatile bool isRunning = false;

        /// <summary>
        /// Replaced by Start and disposed by Stop, so one instance can be started again after
        /// stopping.
        /// </summary>
        private Timer systemTimer;

        public event BiometricsFlagChangedHandler OnBiometricsFlagChanged;

        public HttpDataThread()
        {
            // The setting is in seconds and Timer takes milliseconds, so 30 becomes 30000 ms. The
            // timer stays disabled until Start.
            systemTimer = new Timer(WPFElvoNixSetup.GetInstance().HttpThreadSleepTimeInSeconds*1000);
            systemTimer.AutoReset = true;
            systemTimer.Enabled = false;
            systemTimer.Elapsed += timerTask_Elapsed;
        }

        /// <summary>
        /// Runs on a thread-pool thread on each tick; the lock in fetchData makes a tick wait if
        /// the previous fetch is still running.
        /// </summary>
        private void timerTask_Elapsed(object sender, ElapsedEventArgs e)
        {
            fetchData();
        }


        /// <summary>
        /// Builds a fresh timer rather than reusing the constructor's, so a Start after Stop works
        /// on an undisposed timer.
        /// </summary>
        public void Start()
        {
            systemTimer = new Timer(WPFElvoNixSetup.GetInstance().HttpThreadSleepTimeInSeconds*1000);
            systemTimer.Enabled = true;
            systemTimer.AutoReset = true;
            systemTimer.Elapsed += timerTask_Elapsed;
            systemTimer.Start();
        }

        /// <summary>
        /// Disposes the current timer; Start must run again before polling resumes.
        /// </summary>
        public void Stop()
        {
            systemTimer.Stop();
            systemTimer.Enabled = false;
            systemTimer.Close();
            systemTimer.Dispose();
        }

        /// <summary>
        /// Public so callers can force a refresh outside the timer; it takes the same lock, so it
        /// never overlaps a tick.
        /// </summary>
        public void fetchData()
        {
            lock (lockObject)
            {
                try
                {
                    logger.Debug("HTTPDataThread --- FETCH_DATA!");

                    var clockData = RIBHttpHelper.GetInstance().GetClockData();

                    // A null response leaves all state untouched. Because the return is inside the
                    // try, the UpdatedBiometricEmpList.Clear after the catch is skipped as well.
                    if (clockData == null)
                    {
                        return;
                    }

                    var format = "HH:mm";
                    NDBManager.GetInstance().DataManager.ClockData = clockData;
                    // Switches to a 12-hour pattern, where "t" is the first letter of the AM/PM
                    // designator, so 14:05 shows as "2:05 P".
                    if (NDBManager.GetInstance().DataManager.TimeFormat.Contains("h:mmt"))
                    {
                        format = "h:mm t";
                    }

                    var timeUtc = NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime();
                    var localTime = TimeZoneInfo.ConvertTimeFromUtc(timeUtc,
                        NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo);
                    //temp store for epoch utc (converting from milliseconds to ticks)
                    JsonCustomerAppSite.serverDateTime = new DateTime(1970, 1, 1).AddTicks(Convert.ToInt64(NDBManager.GetInstance().DataManager.ClockData.serverTime)*10000);
                    // The refresh label uses the site server time converted to the selected
                    // store's zone, followed by the chosen time pattern.
                    MainWindow.dashboard.RefreshTimeStr = TimeZoneInfo.ConvertTimeFromUtc(
                        NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(),
                        NDBManager.GetInstance().DataManager.SelectedStoreTimeZoneInfo).ToString("ddd, MMM dd, yyyy 'at' " + format);
                    NDBManager.GetInstance().DataManager.IsPinEnabled = clockData.usePin;
                    NDBManager.GetInstance().DataManager.IsBiometricsEnabled = clockData.useBiometrics;
                    NDBManager.GetInstance().DataManager.EnableTips = clockData.enableTips;
                    NDBManager.GetInstance().DataManager.IsSiteDeleted = clockData.isSiteDeleted;
                    // Raised on every successful fetch with the current value, whether or not it
                    // changed. A fetch the dashboard starts itself has no subscriber.
                    if (OnBiometricsFlagChanged != null)
                    {
                        OnBiometricsFlagChanged(NDBManager.GetInstance().DataManager.IsBiometricsEnabled);
                    }

                    NDBManager.GetInstance().HandleAutoLoginFileFlag(clockData.enableStandaloneAutoLogin);

                    //Find new Fingers and update biometrics list
                    foreach (var jsonAlertEmployee in NDBManager.GetInstance().DataManager.ClockData.clockInSosAlerts)
                    {
                        // This pass runs before the cache is cleared, so it compares against the
                        // previous fetch's entries. A changed SaveNo queues the employee for a
                        // biometric update.
                        if (NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(jsonAlertEmployee.PrimaryKey))
                        {
                            var cachedEmployee =
                                NDBManager.GetInstance().DataManager.AllEmployeesCache[jsonAlertEmployee.PrimaryKey];
                            if (cachedEmployee.SaveNo != jsonAlertEmployee.SaveNo)
                            {
                                NDBManager.GetInstance()
                                    .FingerPrintCache.UpdatedBiometricEmpList.Add(jsonAlertEmployee.PrimaryKey);
                            }
                        }
                        else
                        {
                            // An employee not yet cached is queued only when SaveNo is positive,
                            // which keeps zero-SaveNo newcomers out of the update list.
                            if (jsonAlertEmployee.SaveNo > 0)
                            {
                                NDBManager.GetInstance()
                                    .FingerPrintCache.UpdatedBiometricEmpList.Add(jsonAlertEmployee.PrimaryKey);
                            }
                        }
                    }

                    // Same change detection for employees in the not-on-clock list.
                    foreach (var jsonAlertEmployee in NDBManager.GetInstance().DataManager.ClockData.notOnClockAlerts)
                    {
                        if (NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(jsonAlertEmployee.PrimaryKey))
                        {
                            var cachedEmployee =
                                NDBManager.GetInstance().DataManager.AllEmployeesCache[jsonAlertEmployee.PrimaryKey];
                            if (cachedEmployee.SaveNo != jsonAlertEmployee.SaveNo)
                            {
                                NDBManager.GetInstance()
                                    .FingerPrintCache.UpdatedBiometricEmpList.Add(jsonAlertEmployee.PrimaryKey);
                            }
                        }
                        else
                        {
                            if (jsonAlertEmployee.SaveNo > 0)
                            {
                                NDBManager.GetInstance()
                                    .FingerPrintCache.UpdatedBiometricEmpList.Add(jsonAlertEmployee.PrimaryKey);
                            }
                        }
                    }

                    // Same change detection for employees listed with missing punches.
                    foreach (var jsonAlertEmployee in NDBManager.GetInstance().DataManager.ClockData.missingEmpPunches)
                    {
                        if (NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(jsonAlertEmployee.PrimaryKey))
                        {
                            var cachedEmployee =
                                NDBManager.GetInstance().DataManager.AllEmployeesCache[jsonAlertEmployee.PrimaryKey];
                            if (cachedEmployee.SaveNo != jsonAlertEmployee.SaveNo)
                            {
                                NDBManager.GetInstance()
                                    .FingerPrintCache.UpdatedBiometricEmpList.Add(jsonAlertEmployee.PrimaryKey);
                            }
                        }
                        else
                        {
                            if (jsonAlertEmployee.SaveNo > 0)
                            {
                                NDBManager.GetInstance()
                                    .FingerPrintCache.UpdatedBiometricEmpList.Add(jsonAlertEmployee.PrimaryKey);
                            }
                        }
                    }

                    // Clearing here means employees absent from this response drop out of the
                    // cache. The three passes above must run before this line.
                    NDBManager.GetInstance().DataManager.AllEmployeesCache.Clear();

                    //PUT ALL EMPLOYEES ON THIS SITE (CLOCKED IN PLUS NOTCLOCKEDIN) IN A SINGLE LIST 
                    //AND FIND ANY NEW EMPLOYEES THAT HAVE AN AVATAR AND DO DOWNLOAD AND ADD TO THE DICTIONARY
                    foreach (var jsonAlertEmployee in NDBManager.GetInstance().DataManager.ClockData.clockInSosAlerts)
                    {
                        // Fills AvatarImage before the object is cached, so cached entries carry a
                        // resolved image path.
                        GetAvatarImageForEmployee(jsonAlertEmployee);
                        if (!NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(jsonAlertEmployee.PrimaryKey))
                        {
                            // Re-enters the monitor this thread already holds, so it never blocks.
                            lock (lockObject)
                            {
                                NDBManager.GetInstance()
                                    .DataManager.AllEmployeesCache.Add(jsonAlertEmployee.PrimaryKey, jsonAlertEmployee);
                            }
                        }
                        else
                        {
                            lock (lockObject)
                            {
                                // An employee in more than one list keeps the entry from the list
                                // processed last: missing punches over not-on-clock over SOS
                                // alerts.
                                NDBManager.GetInstance().DataManager.AllEmployeesCache[jsonAlertEmployee.PrimaryKey] =
                                    jsonAlertEmployee;
                            }
                        }
                    }

                    foreach (var jsonAlertEmployee in NDBManager.GetInstance().DataManager.ClockData.notOnClockAlerts)
                    {
                        GetAvatarImageForEmployee(jsonAlertEmployee);
                        if (!NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(jsonAlertEmployee.PrimaryKey))
                        {
                            lock (lockObject)
                            {
                                NDBManager.GetInstance()
                                    .DataManager.AllEmployeesCache.Add(jsonAlertEmployee.PrimaryKey, jsonAlertEmployee);
                            }
                        }
                        else
                        {
                            lock (lockObject)
                            {
                                NDBManager.GetInstance().DataManager.AllEmployeesCache[jsonAlertEmployee.PrimaryKey] =
                                    jsonAlertEmployee;
                            }
                        }
                    }

                    foreach (var jsonAlertEmployee in NDBManager.GetInstance().DataManager.ClockData.missingEmpPunches)
                    {
                        GetAvatarImageForEmployee(jsonAlertEmployee);
                        if (!NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(jsonAlertEmployee.PrimaryKey))
                        {
                            lock (lockObject)
                            {
                                NDBManager.GetInstance()
                                    .DataManager.AllEmployeesCache.Add(jsonAlertEmployee.PrimaryKey, jsonAlertEmployee);
                            }
                        }
                        else
                        {
                            lock (lockObject)
                            {
                                NDBManager.GetInstance().DataManager.AllEmployeesCache[jsonAlertEmployee.PrimaryKey] =
                                    jsonAlertEmployee;
                            }
                        }
                    }

                    // Uses the just-rebuilt cache, so only employees in this response are synced.
                    SyncBiometricsData();
                    NDBManager.GetInstance().Save();
                }
                catch (Exception e)
                {
                    logger.Error("Error Fetching Data From Server", e);
                }
                // Runs after success or a caught exception, so queued keys never carry into the
                // next fetch.
                NDBManager.GetInstance().FingerPrintCache.UpdatedBiometricEmpList.Clear();
            }


        }

        /// <summary>
        /// Copies the cache keys into a list, asks the server for their current biometric details,
        /// and hands the result to FingerPrintCache.
        /// </summary>
        private static void SyncBiometricsData()
        {
            var employeeList = new System.Collections.Generic.List<long>();
            foreach (var s in NDBManager.GetInstance().DataManager.AllEmployeesCache.Keys)
            {
                employeeList.Add(s);
            }
            var updatedDetails = RIBHttpHelper.GetInstance().getUpdatedBiometricDetailOnDevice(employeeList);
            NDBManager.GetInstance().FingerPrintCache.setupdatedFingerData(updatedDetails);
        }

        /// <summary>
        /// Downloads each distinct ObjUrl at most once: results, including the fallback, are stored
        /// in EmployeeImageUrl and reused on later fetches.
        /// </summary>
        private static void GetAvatarImageForEmployee(JsonAlertEmployee jEmp)
        {
            var avatarId = jEmp.ObjUrl;

            var httpHelper = HTTPHelper.getInstance();
            if (!NDBManager.GetInstance().DataManager.EmployeeImageUrl.ContainsKey(avatarId))
            {
                var imgPath = httpHelper.DownloadAvatarImage(avatarId);
                // A failed download maps to the bundled default avatar. Because that mapping is
                // cached too, the download is not retried on later fetches.
                if (imgPath == null)
                {
                    NDBManager.GetInstance().DataManager.EmployeeImageUrl.Add(avatarId, "pack://application:,,,/Resources/avatar.png");
                    jEmp.AvatarImage = @"pack://application:,,,/Resources/avatar.png";
                }
                else
                {
                    NDBManager.GetInstance().DataManager.EmployeeImageUrl.Add(avatarId, imgPath);
                    jEmp.AvatarImage = imgPath;
                }
            }
            else
            {
                jEmp.AvatarImage = NDBManager.GetInstance().DataManager.EmployeeImageUrl[avatarId];
            }
        }
    }
}
