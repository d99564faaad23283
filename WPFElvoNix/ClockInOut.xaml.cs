/*
 * Shows one employee's clock state and turns each button press into an event for the subscriber.
 * InitData loads the employee from the cache or the server and sets the labels: the employee
 * counts as clocked in when PunchPk is not 0, and as on break when OpenBreak is set. The clock
 * button raises OnClockOut or OnClockIn depending on PunchPk. The break button raises OnBreakOut
 * or OnBreakIn depending on its own label, and the fingerprint button raises
 * OnRegisterFingerPrint. When loading fails the employee stays null and every button does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NLog;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for ClockInOut.xaml: one employee's clock in or out, break start or end,
    /// and fingerprint enrolment when biometrics is on.
    /// </summary>
    public partial class ClockInOut : UserControl
    {
        public delegate void ClockEventHandler(object sender, bool success, string msg, JsonAlertEmployee emp);
        public delegate void RegisterFingerPrintHandler(object sender, bool success, JsonAlertEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private JsonAlertEmployee employee;

        public event ClockEventHandler OnClockIn;
        public event ClockEventHandler OnClockOut;
        public event ClockEventHandler OnBreakIn;
        public event ClockEventHandler OnBreakOut;
        public event RegisterFingerPrintHandler OnRegisterFingerPrint;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;

        public ClockInOut()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the employee from the employee cache, else from the server.
        /// </summary>
        public void InitData(long empPk)
        {
            // Cleared first so that a failed load leaves no earlier employee for the buttons to
            // act on.
            employee = null;
            try
            {
                var cache = NDBManager.GetInstance().DataManager.AllEmployeesCache;
                // The cache is tried first, so only an employee missing from it costs a server
                // call. An exception during the lookup is logged and shown, and leaves employee
                // null.
                employee = cache.ContainsKey(empPk) ? cache[empPk] : RIBHttpHelper.GetInstance().getAlertEmployee(empPk);
            }
            catch (Exception ex)
            {
                logger.Error("Error loading employee " + empPk, ex);
                OpenGenericDialogBox(ex.Message);
            }
            if (employee == null)
            {
                return;
            }
            // A PunchPk of 0 means no open punch; any other value counts as clocked in.
            var isClockedIn = employee.PunchPk != 0;
            NameTextBlock.Text = employee.Title;
            // Not being clocked in is tested first, so it wins even over an open break. For
            // example, PunchPk 5 with a break open since minute 600 shows "On break since"
            // followed by 600 formatted by MinutesToTimeString.
            StatusTextBlock.Text = !isClockedIn ? "Not on clock"
                : employee.OpenBreak != null ? "On break since " + Utils.MinutesToTimeString(employee.OpenBreak.StartTime)
                : "Clocked in at " + Utils.MinutesToTimeString(employee.StartTime);
            ClockButtonTextBlock.Text = isClockedIn ? "Clock Out" : "Clock In";
            // The break button appears only while clocked in, so a break can be started or ended
            // only during an open punch.
            BreakButton.Visibility = isClockedIn ? Visibility.Visible : Visibility.Collapsed;
            BreakButtonTextBlock.Text = employee.OpenBreak != null ? "End Break" : "Start Break";
            FingerPrintButton.Visibility = NDBManager.GetInstance().DataManager.IsBiometricsEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ClockButton_Click(object sender, RoutedEventArgs e)
        {
            if (employee == null)
            {
                return;
            }
            if (employee.PunchPk != 0)
            {
                // success is always true and msg empty; the event only reports the press.
                OnClockOut(this, true, string.Empty, employee);
            }
            else
            {
                OnClockIn(this, true, string.Empty, employee);
            }
        }

        private void BreakButton_Click(object sender, RoutedEventArgs e)
        {
            if (employee == null)
            {
                return;
            }
            // The choice rests on the label text that InitData set, so any change to that text in
            // InitData must be matched here.
            if (BreakButtonTextBlock.Text == "End Break")
            {
                OnBreakOut(this, true, string.Empty, employee);
            }
            else
            {
                OnBreakIn(this, true, string.Empty, employee);
            }
        }

        private void FingerPrintButton_Click(object sender, RoutedEventArgs e)
        {
            if (employee != null)
            {
                OnRegisterFingerPrint(this, true, employee);
            }
        }
    }
}
