/*
 * Shows the store's employees from the clock data the data manager holds, filtered by tab and
 * search text, with an icon, colour and counter for each kind of alert. A two-second timer
 * compares the held clock data with the data last drawn and redraws on any change, so a background
 * fetch shows up without a call here; manualDataFetch forces a fetch and a redraw. RefreshView is
 * the single drawing path. It logs out through DeleteAllDataAndLogout when the site is deleted,
 * sets the tab counts, and builds each row through BuildRow and Alert. Row taps reach the
 * subscriber directly or, with biometrics on, only after a manager's scan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for Dashboard.xaml. Shows the store's employees from the last clock data,
    /// with each alert's icon, colour and minutes left, and follows every fetch.
    /// </summary>
    public partial class Dashboard : UserControl
    {
        public delegate void EmployeeClickedHandler(object sender, bool success, string msg, JsonAlertEmployee emp, JsonUIEmployee uiEmployee);
        public delegate void GoOnPinLoginScreenHandler();
        public delegate void UpdateTimeLabelHandler();
        public delegate void OpenGenericDialogBoxHandler(string msg);
        public delegate void DeleteAllDataAndLogoutHandler();
        public delegate void OpenOnScreenKeyboardHandler(object sender, ContentControl page);

        private const string Grey = "#888";
        private const string Green = "#5cb85c";
        private const string Orange = "#f0ad4e";
        private const string Red = "#d9534f";

        /// <summary>
        /// True while the all-employees tab is shown; rows built then show their schedule.
        /// </summary>
        public static bool isAllEmpTab = true;

        /// <summary>
        /// The last tapped row, kept so it can be acted on after a manager's scan; clearSelections
        /// sets it back to null.
        /// </summary>
        public JsonUIEmployee selectedUiEmployee;
        /// <summary>
        /// Shown after "Last Updated on" at every redraw; this class only reads it.
        /// </summary>
        public string RefreshTimeStr;

        private JsonCustomerAppSite store;
        /// <summary>
        /// The clock data last drawn by RefreshView. The timer redraws once the data manager holds
        /// data that differs from this by !=.
        /// </summary>
        private JsonStandAloneClockData shownClockData;
        /// <summary>
        /// As a DispatcherTimer it ticks on the UI thread, so its handler may touch the controls
        /// directly.
        /// </summary>
        private readonly DispatcherTimer viewTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };

        public event EmployeeClickedHandler OnEmployeeClicked;
        public event GoOnPinLoginScreenHandler GoOnPinLoginScreen;
        public event UpdateTimeLabelHandler updateTimeLabel;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;
        public event DeleteAllDataAndLogoutHandler DeleteAllDataAndLogout;
        public event OpenOnScreenKeyboardHandler OpenOnScreenKeyboard;

        public Dashboard()
        {
            InitializeComponent();
            // The background poll stores new clock data; the view is redrawn whenever it changed.
            viewTimer.Tick += (sender, e) =>
            {
                // Nothing is drawn before a store is set. A tick with unchanged data costs only
                // the comparison.
                if (store != null && NDBManager.GetInstance().DataManager.ClockData != shownClockData)
                {
                    RefreshView();
                }
            };
            viewTimer.Start();
        }

        /// <summary>
        /// Shows the store from the stored clock data; the wait panel stays up while there is none
        /// yet and isWaitForDataLoad is set.
        /// </summary>
        public void initializeDataForStore(JsonCustomerAppSite store, bool isWaitForDataLoad)
        {
            this.store = store;
            // The wait panel appears only when waiting was asked for and no clock data exists yet.
            // RefreshView collapses it as soon as data is present.
            PleaseWaitDialog.Visibility = isWaitForDataLoad && NDBManager.GetInstance().DataManager.ClockData == null
                ? Visibility.Visible
                : Visibility.Collapsed;
            RefreshView();
        }

        /// <summary>
        /// One fetch through HttpDataThread.fetchData, the timer's own path. With wait the fetch
        /// runs before this returns; without, in the background.
        /// </summary>
        public void manualDataFetch(JsonCustomerAppSite store, bool wait)
        {
            this.store = store;
            // Shown at once and collapsed only by a RefreshView that finds clock data, so a fetch
            // that leaves ClockData null keeps the panel up.
            PleaseWaitDialog.Visibility = Visibility.Visible;
            if (wait)
            {
                // With wait, the fetch runs on the calling thread, which blocks the UI until it
                // ends.
                new HttpDataThread().fetchData();
                RefreshView();
                return;
            }
            new Thread(() =>
            {
                new HttpDataThread().fetchData();
                // RefreshView touches controls, so it is sent back to the UI thread. As a
                // background thread, the fetch does not keep the process alive.
                Dispatcher.BeginInvoke(new Action(RefreshView));
            }) { IsBackground = true }.Start();
        }

        public void clearSelections()
        {
            selectedUiEmployee = null;
            // This raises SelectionChanged with no item, which the null check ignores. Clearing
            // the search then redraws the full list if a store is set.
            EmployeesListView.SelectedItem = null;
            SearchTextBox.Text = string.Empty;
        }

        public void showMsgForRibFingerPrintCache(string msg)
        {
            // The message is dropped when nothing is subscribed.
            if (OpenGenericDialogBox != null)
            {
                OpenGenericDialogBox(msg);
            }
        }

        private void RefreshView()
        {
            var dataManager = NDBManager.GetInstance().DataManager;
            var clockData = dataManager.ClockData;
            // Without clock data nothing changes, and the wait panel stays as it was.
            if (clockData == null)
            {
                return;
            }
            // Recorded before the deleted-site check, so the timer does not keep calling logout
            // for the same data.
            shownClockData = clockData;
            PleaseWaitDialog.Visibility = Visibility.Collapsed;
            if (dataManager.IsSiteDeleted)
            {
                // Clearing store first stops the timer, tabs and search box from redrawing
                // afterwards.
                store = null;
                DeleteAllDataAndLogout();
                return;
            }
            PinButton.Visibility = dataManager.IsPinEnabled ? Visibility.Visible : Visibility.Collapsed;

            // An employee can appear in several lists. Grouping by key keeps the last occurrence,
            // so an entry from missingEmpPunches wins over notOnClockAlerts, which wins over
            // clockInSosAlerts. For example, key 7 present in both the first and the third list
            // counts once, using its missingEmpPunches entry.
            var allEmployees = clockData.clockInSosAlerts.Concat(clockData.notOnClockAlerts).Concat(clockData.missingEmpPunches)
                .GroupBy(emp => emp.PrimaryKey).Select(group => group.Last()).ToList();
            AllTab.Content = "All Employees (" + allEmployees.Count + ")";
            // These two counts come from server fields rather than from the lists; Missing Punches
            // counts its list directly.
            ClockedInTab.Content = "Clocked In (" + clockData.clockedInAndSOSEmpCount + ")";
            NotOnClockTab.Content = "Not On Clock (" + clockData.empNotOnClockCount + ")";
            MissingPunchesTab.Content = "Missing Punches (" + clockData.missingEmpPunches.Count + ")";

            // Updated from the tab state on every redraw, before the rows are built.
            isAllEmpTab = AllTab.IsChecked == true;
            // All Employees is the fallback when no other tab is checked.
            IEnumerable<JsonAlertEmployee> shown = allEmployees;
            if (ClockedInTab.IsChecked == true)
            {
                shown = clockData.clockInSosAlerts;
            }
            else if (NotOnClockTab.IsChecked == true)
            {
                shown = clockData.notOnClockAlerts;
            }
            else if (MissingPunchesTab.IsChecked == true)
            {
                shown = clockData.missingEmpPunches;
            }
            // The store's minute of the day, which every row's alerts are measured against.
            var now = (long)TimeZoneInfo.ConvertTimeFromUtc(dataManager.SelectedAppSite.getServerTime(), dataManager.SelectedStoreTimeZoneInfo).TimeOfDay.TotalMinutes;
            var search = SearchTextBox.Text.Trim();
            // Rows with a null title never appear, and the search is a case-ignoring substring
            // test. Missing clock settings fall back to a new JsonClockSettings.
            var rows = shown.Where(emp => emp.Title != null && emp.Title.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(emp => emp.Title).Select(emp => BuildRow(emp, clockData.clockSettings ?? new JsonClockSettings(), now)).ToList();
            EmployeesListView.ItemsSource = rows;

            // The label and the updateTimeLabel event are refreshed on every draw, whatever
            // changed.
            RefreshTimer.Text = "Last Updated on " + RefreshTimeStr;
            if (updateTimeLabel != null)
            {
                updateTimeLabel();
            }
        }

        private static JsonUIEmployee BuildRow(JsonAlertEmployee emp, JsonClockSettings settings, long now)
        {
            var row = new JsonUIEmployee
            {
                Title = emp.Title, AvatarImage = emp.AvatarImage, JsonEmployee = emp, BusiDate = emp.BusiDate,
                IsOnBreak = emp.OpenBreak != null, IsShared = emp.IsShared, IsMinor = emp.IsMinor,
                IsHaveFingerPrint = NDBManager.GetInstance().FingerPrintCache.DoesEmployeeHaveFingerPrint(emp)
            };
            // Only the first shift is shown; an employee with no shifts reads "Not scheduled".
            var shift = emp.ShiftArray.FirstOrDefault();
            row.ScheduledString = shift == null
                ? "Not scheduled"
                : "Scheduled " + Utils.MinutesToTimeString(shift.startMinuteFromStartIndex()) + " - " + Utils.MinutesToTimeString(shift.endMinuteFromEndIndex());
            // A StartTime of 0 or more counts as clocked in; -1 or less reads "Not on clock".
            row.ActualString = emp.StartTime > -1 ? "Clocked in at " + Utils.MinutesToTimeString(emp.StartTime) : "Not on clock";
            if (emp.OpenBreak != null)
            {
                row.BreakHrs = "On break since " + Utils.MinutesToTimeString(emp.OpenBreak.StartTime);
            }

            // Each getter is read before its flag, since reading it sets the flag.
            var sos = emp.SosWillViolateAt;
            // For SOS, dangerMins is 0 and the start offset acts as the approaching band. With an
            // offset of 15, a violation at minute 610 and now at 600 leave 10 minutes, giving
            // orange with counter 10; at minute 600 or later it turns red.
            var sosAlert = Alert(sos, emp.isSOSViolatedOnCurrentDay, now, settings.StartMinsOffsetForSos, 0);
            row.SosIconName = sosAlert.Item1; row.SosIconColor = sosAlert.Item2; row.SosCounter = sosAlert.Item3; row.IsSosCounter = sosAlert.Item4; row.SosAlarmLevel = sosAlert.Item5;
            var eos = emp.EosWillViolateAt;
            var eosAlert = Alert(eos, emp.isEOSViolatedOnCurrentDay, now, settings.EosApproachingMins, settings.EosDangPeriodMins);
            row.EosIconName = eosAlert.Item1; row.EosIconColor = eosAlert.Item2; row.EosCounter = eosAlert.Item3; row.IsEosCounter = eosAlert.Item4; row.EosAlarmLevel = eosAlert.Item5;
            var ot = emp.OtWillViolateAt;
            var otAlert = Alert(ot, emp.isOTViolatedOnCurrentDay, now, settings.OtApproachingMins, settings.OtDangPeriodMins);
            row.OtIconName = otAlert.Item1; row.OtIconColor = otAlert.Item2; row.OtCounter = otAlert.Item3; row.IsOtCounter = otAlert.Item4; row.OtAlarmLevel = otAlert.Item5;
            var brk = emp.BreakWillViolateAt;
            var breakAlert = Alert(brk, emp.isBreakWillViolatedOnCurrentDay, now, settings.BrkApproachingMins, settings.BrkDangPeriodMins);
            row.BreakIconName = breakAlert.Item1; row.BreakIconColor = breakAlert.Item2; row.BreakCounter = breakAlert.Item3; row.IsBreakCounter = breakAlert.Item4; row.BreakAlarmLevel = breakAlert.Item5;
            var minor = emp.MinorWillViolateAt;
            var minorAlert = Alert(minor, emp.isMinorViolatedOnCurrentDay, now, settings.MinorApproachingMins, settings.MinorDangPeriodMins);
            row.MinorIconName = minorAlert.Item1; row.MinorIconColor = minorAlert.Item2; row.MinorCounter = minorAlert.Item3; row.IsMinorCounter = minorAlert.Item4; row.MinorAlarmLevel = minorAlert.Item5;
            var aca = emp.AcaWillViolateAt;
            var acaAlert = Alert(aca, emp.isACAViolatedOnCurrentDay, now, settings.AcaApproachingMins, settings.AcaDangPeriodMins);
            row.AcaIconName = acaAlert.Item1; row.AcaIconColor = acaAlert.Item2; row.AcaCounter = acaAlert.Item3; row.IsAcaCounter = acaAlert.Item4; row.AcaAlarmLevel = acaAlert.Item5;
            // Projected alerts pass false and the same value for both limits, so they are only red
            // or green. With danger 30 and a violation at 650: now 600 leaves 50 and shows green,
            // while now 625 leaves 25 and shows red with counter 25.
            var projOtAlert = Alert(emp.ProjOtWillViolateAt, false, now, settings.ProjOtDangerMins, settings.ProjOtDangerMins);
            row.ProjOtIconName = projOtAlert.Item1; row.ProjOtIconColor = projOtAlert.Item2; row.ProjOtCounter = projOtAlert.Item3; row.IsProjOtCounter = projOtAlert.Item4; row.ProjOtAlarmLevel = projOtAlert.Item5;
            var projAcaAlert = Alert(emp.ProjAcaWillViolateAt, false, now, settings.ProjAcaDangerMins, settings.ProjAcaDangerMins);
            row.ProjAcaIconName = projAcaAlert.Item1; row.ProjAcaIconColor = projAcaAlert.Item2; row.ProjAcaCounter = projAcaAlert.Item3; row.IsProjAcaCounter = projAcaAlert.Item4; row.ProjAcaAlarmLevel = projAcaAlert.Item5;
            return row;
        }

        /// <summary>
        /// One alert's icon, colour, counter, counter flag and alarm level. willViolateAt is the
        /// minute of the day the rule breaks (below 0: no alert); when violatedOnCurrentDay is set it
        /// holds the minutes since it broke. Within dangerMins, or past, the alert is red (level 2);
        /// within approachingMins orange (level 1); otherwise green. The counter is the minutes left,
        /// or since.
        /// </summary>
        private static Tuple<string, string, int, bool, int> Alert(long willViolateAt, bool violatedOnCurrentDay, long now, long approachingMins, long dangerMins)
        {
            // Any negative willViolateAt means no alert and a grey circle, whatever the violated
            // flag says.
            if (willViolateAt < 0)
            {
                return Tuple.Create(FontAwesomeConstants.FA_CIRCLE, Grey, 0, false, 0);
            }
            // A violated alert holds the minutes since it broke, so it is negated and lands in red
            // whenever dangerMins is 0 or more: broken 12 minutes ago gives -12, shown as 12.
            // Otherwise willViolateAt 700 with now 640 gives 60 minutes left.
            var minutesLeft = violatedOnCurrentDay ? -willViolateAt : willViolateAt - now;
            // Danger is tested before approaching, so a value within both limits is red. The
            // counter is the absolute value because past violations are negative.
            if (minutesLeft <= dangerMins)
            {
                return Tuple.Create(FontAwesomeConstants.FA_EXCLAMATION_CIRCLE, Red, (int)Math.Abs(minutesLeft), true, 2);
            }
            if (minutesLeft <= approachingMins)
            {
                return Tuple.Create(FontAwesomeConstants.FA_EXCLAMATION_TRIANGLE, Orange, (int)minutesLeft, true, 1);
            }
            // Beyond approachingMins the alert is green, with no counter.
            return Tuple.Create(FontAwesomeConstants.FA_CIRCLE, Green, 0, false, 0);
        }

        private void Tab_Checked(object sender, RoutedEventArgs e)
        {
            // IsInitialized skips the Checked events that fire while the XAML is still loading.
            // store skips them before any store is shown.
            if (IsInitialized && store != null)
            {
                RefreshView();
            }
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (store != null)
            {
                RefreshView();
            }
        }

        private void SearchTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (WPFElvoNixSetup.GetInstance().IsCustomKeyboardEnabled && OpenOnScreenKeyboard != null)
            {
                OpenOnScreenKeyboard(sender, this);
            }
        }

        /// <summary>
        /// With biometrics on, a tapped row waits for a manager's scan, which MainWindow turns into
        /// the details; otherwise the tap opens them.
        /// </summary>
        private void EmployeesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = EmployeesListView.SelectedItem as JsonUIEmployee;
            if (row == null)
            {
                return;
            }
            selectedUiEmployee = row;
            // With biometrics on, the row is only remembered in selectedUiEmployee until a scan
            // arrives.
            if (NDBManager.GetInstance().DataManager.IsBiometricsEnabled)
            {
                OpenGenericDialogBox("A manager's fingerprint scan opens " + row.Title + "'s details.");
            }
            else
            {
                // The event carries both the alert employee and its row.
                OnEmployeeClicked(this, true, string.Empty, row.JsonEmployee, row);
            }
        }

        private void PinButton_Click(object sender, RoutedEventArgs e)
        {
            GoOnPinLoginScreen();
        }
    }
}
