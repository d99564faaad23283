/*
 * Shows the signed-in manager's menu. initialize stores the manager, shows their title, and shows
 * the fingerprint button only when biometrics is enabled. Each button raises one event. The
 * clock-in and dashboard events carry the stored manager, so initialize must run before those
 * buttons are used.
 */
using System.Windows;
using System.Windows.Controls;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for AdminSelection.xaml: the manager's menu.
    /// </summary>
    public partial class AdminSelection : UserControl
    {
        public delegate void AdminSelectedFingerprintHandler(object sender);
        public delegate void ResetAllDataHandler(object sender);
        public delegate void GoToClockInScreenHandler(object sender, JsonAlertEmployee emp);
        public delegate void GoToDashboardHandler(object sender, JsonAlertEmployee emp);

        /// <summary>
        /// Set by initialize and passed back unchanged with OnGoToClockInScreen and
        /// OnGoToDashboard; it is null until initialize runs.
        /// </summary>
        private JsonAlertEmployee manager;

        public event AdminSelectedFingerprintHandler OnAdminSelectedFingerprint;
        public event ResetAllDataHandler OnResetAllData;
        public event GoToClockInScreenHandler OnGoToClockInScreen;
        public event GoToDashboardHandler OnGoToDashboard;

        public AdminSelection()
        {
            InitializeComponent();
        }

        public void initialize(JsonAlertEmployee emp)
        {
            manager = emp;
            NameTextBlock.Text = emp.Title;
            // Collapsed rather than Hidden, so the button takes no layout space when biometrics is
            // off.
            FingerprintButton.Visibility = NDBManager.GetInstance().DataManager.IsBiometricsEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ClockInButton_Click(object sender, RoutedEventArgs e)
        {
            OnGoToClockInScreen(this, manager);
        }

        private void DashboardButton_Click(object sender, RoutedEventArgs e)
        {
            OnGoToDashboard(this, manager);
        }

        private void FingerprintButton_Click(object sender, RoutedEventArgs e)
        {
            OnAdminSelectedFingerprint(this);
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            OnResetAllData(this);
        }
    }
}
