/*
 * Logs a user in and sends them to the next page according to how many customers, and then how
 * many stores, the login reaches. The click handler checks the input, hashes the password, and
 * logs in by SSO or directly as WPFElvoNixSetup says. On success it stores the credentials in
 * DataManager. Several customers raise OnGoToCustomerSelection, one goes through GoToCustomer, and
 * none gives a message. Exceptions from the server calls, including refused calls, end up as a
 * dialog with their message.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using NLog;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for LoginPage.xaml. Logs in by SSO or plainly, as the settings say, then
    /// hands on to the customer selection, the store selector or straight to the dashboard.
    /// </summary>
    public partial class LoginPage : UserControl
    {
        public delegate void GoToCustomerSelectionHandler(object sender, bool success, JsonLoginResponse loginResponse);
        public delegate void GoToStoreSelectorHandler(object sender, bool success, JsonCustomer customer);
        public delegate void GoToDashboardHandler(object sender, bool success, string msg, JsonCustomerAppSite store);
        public delegate void OpenGenericDialogBoxHandler(string msg);
        public delegate void OpenOnScreenKeyboardHandler(object sender, ContentControl page);

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public event GoToCustomerSelectionHandler OnGoToCustomerSelection;
        public event GoToStoreSelectorHandler OnGoToStoreSelector;
        public event GoToDashboardHandler OnGoToDashboard;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;
        public event OpenOnScreenKeyboardHandler OpenOnScreenKeyboard;

        public LoginPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the page for the next login.
        /// </summary>
        public void init()
        {
            EmailTextBox.Text = string.Empty;
            PasswordTextBox.Password = string.Empty;
        }

        /// <summary>
        /// The focused field is passed on with this page only when the on-screen keyboard setting
        /// is on and a handler is attached.
        /// </summary>
        private void Field_GotFocus(object sender, RoutedEventArgs e)
        {
            if (WPFElvoNixSetup.GetInstance().IsCustomKeyboardEnabled && OpenOnScreenKeyboard != null)
            {
                OpenOnScreenKeyboard(sender, this);
            }
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            // The email is trimmed, but the password is checked and hashed exactly as typed.
            var email = EmailTextBox.Text.Trim();
            if (email.Length == 0 || PasswordTextBox.Password.Length == 0)
            {
                OpenGenericDialogBox("Please enter your email and password.");
                return;
            }
            try
            {
                var passwordHash = HashPassword(PasswordTextBox.Password);
                var isSSOEnabled = WPFElvoNixSetup.GetInstance().IsSSOEnabled;
                // The SSO call reports success as a bool, and its response is then read from
                // LoginResponse; the plain login returns the response directly.
                var loginResponse = isSSOEnabled
                    ? (RIBHttpHelper.GetInstance().doSSOLogin(email, passwordHash, false) ? RIBHttpHelper.GetInstance().LoginResponse : null)
                    : RIBHttpHelper.GetInstance().doLogin(email, passwordHash);
                // A null response stops here without a message from this page, and nothing is
                // stored.
                if (loginResponse == null)
                {
                    return;
                }
                var dataManager = NDBManager.GetInstance().DataManager;
                // Credentials are stored only after a successful login.
                dataManager.EmailIID = email;
                dataManager.PasswordHash = passwordHash;
                dataManager.IsSSOEnabled = isSSOEnabled;
                MainWindow.onScreenKeyBoard.Hide();

                // For example, two customers open the selection page, and one skips it.
                if (loginResponse.CustomerArray.Count > 1)
                {
                    OnGoToCustomerSelection(this, true, loginResponse);
                }
                else if (loginResponse.CustomerArray.Count == 1)
                {
                    GoToCustomer(loginResponse.CustomerArray[0]);
                }
                else
                {
                    OpenGenericDialogBox("No customer uses the stand-alone clock with this login.");
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error logging in", ex);
                OpenGenericDialogBox(ex.Message);
            }
        }

        /// <summary>
        /// The only customer: its only store goes straight to the dashboard, several to the store
        /// selector.
        /// </summary>
        private void GoToCustomer(JsonCustomer customer)
        {
            // False means SSO gave no answer, and the user stays on the login page.
            if (!StoreDataUpdater.SelectCustomer(customer))
            {
                return;
            }
            var customerData = RIBHttpHelper.GetInstance().GetCustomerData(customer.PrimaryKey);
            // With exactly one store, it is selected and saved, then opened with an empty message.
            if (customerData != null && customerData.SitesForCustApp != null && customerData.SitesForCustApp.Count == 1)
            {
                var store = customerData.SitesForCustApp.Single();
                StoreDataUpdater.SelectStore(store);
                OnGoToDashboard(this, true, string.Empty, store);
            }
            else if (customerData != null)
            {
                OnGoToStoreSelector(this, true, customer);
            }
        }

        /// <summary>
        /// The password is sent and stored only as its SHA-256 hex digest.
        /// </summary>
        private static string HashPassword(string password)
        {
            // The 32-byte digest becomes 64 lowercase hex characters, two per byte through "x2".
            using (var sha = SHA256.Create())
            {
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
            }
        }
    }
}
