/*
 * Runs the kiosk's main window, which shows one screen at a time in MainContent (login, customer
 * and store selection, dashboard, PIN entry, clock in/out, admin and fingerprint screens) and
 * switches screens when those controls raise events. The constructor builds the pop-up dialogs
 * first and then wires every control's events to the handlers here, and it restores the dashboard
 * from stored data when a previous session had picked a store. selectedCustomer, selectedStore and
 * isCancelButton are shared by all handlers; isCancelButton decides whether the header button
 * opens PIN entry or returns to the dashboard. The fingerprint scanner thread and the HTTP data
 * thread start once a store is chosen and stop on logout or close. An idle DispatcherTimer,
 * restarted by each secondary screen and reset by mouse or key input, sends the window back to the
 * dashboard through goToDashBoard.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using NLog;
using WPFElvoNix.Helpers;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;
using System.ComponentModel;
using System.Threading;

using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using ContentControl = System.Windows.Controls.ContentControl;

namespace WPFElvoNix
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so the closing handler reaches it as MainWindow.logger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static and public, so it is shared across instances and reachable as
        /// MainWindow.dashboard; the closing handler sets it to null before shutdown.
        /// </summary>
        public static Dashboard dashboard = new Dashboard();
        /// <summary>
        /// Screens are built once and reused; each navigation calls an init method on the existing
        /// instance instead of building a new control.
        /// </summary>
        private LoginPage loginPage = new LoginPage();
        private ClockInOut clockInOut = new ClockInOut();
        /// <summary>
        /// Unlike the other dialogs, a new instance is built on every clock-in, so this stays null
        /// until the first clock-in and is null-checked before use.
        /// </summary>
        private ClockInConfirm _clockInConfirmControl;
        /// <summary>
        /// This and the other dialog fields without initializers are filled in by initializePopUps,
        /// which must run before their events are subscribed.
        /// </summary>
        private ClockOutConfirm clockOutConfirm;

        private EmployeePinLogin _employeePinLogin = new EmployeePinLogin();
        private BreakInConfirmation breakInConfirm;
        private BreakOutConfirmation breakOutConfirm;
        private GenericMsgDialogBox _genericMsgDialogBox;
        private RetryAgainDialog retryDialogBox;
        private CustomerSelection customerSelectionControl = new CustomerSelection();
        private StoreSelector storeSelectorControl = new StoreSelector();
        private EmpDetails empDetails = new EmpDetails();
        private RegisterFingerPrint bioRegister = new RegisterFingerPrint();
        private AdminAuthentication adminAuth = new AdminAuthentication();
        private AdminDashboard adminDash = new AdminDashboard();
        private AdminSelection adminSelection = new AdminSelection();
        /// <summary>
        /// False means the header button is in its default state and opens PIN entry; true means it
        /// acts as Cancel or Back and returns to the dashboard.
        /// </summary>
        private bool isCancelButton = false;
        /// <summary>
        /// Set by the store selection handler or the resume path and cleared on logout; scanner
        /// events are ignored while this or selectedCustomer is null.
        /// </summary>
        private JsonCustomerAppSite selectedStore;
        private JsonCustomer selectedCustomer;
        /// <summary>
        /// Built only when biometrics are enabled, so it can stay null for the whole session; every
        /// use checks for null first.
        /// </summary>
        private BiometricsScanningThread scThread;
        private HTTPHelper _helper = HTTPHelper.getInstance();
        private HttpDataThread httpDataThread;
        /// <summary>
        /// The thread running scThread.Run; StopScannerThread aborts it and clears this field.
        /// </summary>
        private Thread scannerThread;
        public DateTime serverCurrentTime;
        /// <summary>
        /// Refreshes the clock labels every 10 seconds for as long as the window lives.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Replaced with a new timer on each StartDashBoardTimer call; its tick returns to the
        /// dashboard.
        /// </summary>
        private DispatcherTimer idleTimer;
        /// <summary>
        /// Static so one keyboard window is shared; built in initializePopUps and hidden whenever
        /// the screen changes.
        /// </summary>
        public static CustomKeyBoard galtenixKeyboard;
        public static OnScreenKeyboard onScreenKeyBoard;

        public MainWindow()
        {
            
            try
            {
                // Must run before anything else, since the named elements such as MainContent and
                // PunchInButton are only set up by it.
                InitializeComponent();


                // The dialogs are created before any event wiring; subscribing at the lines below
                // to a null field would throw, and the catch would shut the application down.
                initializePopUps();


                // The helper is a singleton, so these handlers receive connection and session
                // errors raised by any HTTP call in the program.
                _helper.OpenGenericDialogBox += openGenericMsgDialogRetryFail;
                _helper.OpenMessageBoxAndLogOut += openMsgBoxAndLogOut;


                loginPage.OnGoToCustomerSelection += LoginPageOnGoToCustomerSelection;
                loginPage.OnGoToStoreSelector += LoginPageOnGoToStoreSelector;
                loginPage.OpenGenericDialogBox += openGenericMsgDialogBox;
                // Login may skip store selection, so this reuses the same handler as the store
                // selector to open the dashboard.
                loginPage.OnGoToDashboard += storeSelectorControl_OnStoreSelected;
                loginPage.OpenOnScreenKeyboard += openOnScreenKeyboard;


                clockInOut.OnClockOut += clockInOut_OnClockOut;
                clockInOut.OnClockIn += clockInOut_OnClockIn;
                clockInOut.OnBreakIn += clockInOut_OnBreakIn;
                clockInOut.OnBreakOut += clockInOut_OnBreakOut;
                clockInOut.OpenGenericDialogBox += openGenericMsgDialogBox;
                clockInOut.OnRegisterFingerPrint += clockInOut_OnRegisterFingerPrint;


                _employeePinLogin.OnPunchIn += EmployeePinLoginOnPunchIn;
                _employeePinLogin.OpenGenericDialogBox += openGenericMsgDialogBox;
                _employeePinLogin.OpenCustomKeyboard += openNumericKeyboard;

                dashboard.OnEmployeeClicked += dashboard_OnEmployeeClicked;
                dashboard.GoOnPinLoginScreen += OnEmployeeClicked_goOnPinLogin;
                dashboard.updateTimeLabel += updateTimeLabels;
                dashboard.OpenGenericDialogBox += openGenericMsgDialogBox;
                dashboard.DeleteAllDataAndLogout += deleteDataAndLogOut;
                dashboard.OpenOnScreenKeyboard += openOnScreenKeyboard;

                customerSelectionControl.OnCustomerSelected += customerSelectionControl_OnCustomerSelected;

                storeSelectorControl.OnStoreSelected += storeSelectorControl_OnStoreSelected;
                storeSelectorControl.OpenGenericDialogBox += openGenericMsgDialogBox;

                breakInConfirm.OnBreakInConfirmed += breakInConfirm_OnBreakInConfirmed;
                breakInConfirm.OpenGenericDialogBox += openGenericMsgDialogBox;

                breakOutConfirm.OpenGenericDialogBox += openGenericMsgDialogBox;
                breakOutConfirm.OnBreakOutConfirmed += breakOutConfirm_OnBreakOutConfirmed;

                clockOutConfirm.OnClockOutConfirmed += clockOutConfirm_OnClockOutConfirmed;
                clockOutConfirm.openGenericDialogBox += openGenericMsgDialogBox;
                clockOutConfirm.OpenOnScreenKeyboard += openOnScreenKeyboard;

                bioRegister.OnFingerPrintRegistered += bioRegister_OnFingerPrintRegistered;

                adminAuth.OnManagerPunchIn += adminAuth_OnManagerPunchIn;
                adminAuth.OpenGenericDialogBox += openGenericMsgDialogBox;
                adminAuth.OpenCustomKeyboard += openNumericKeyboard;
                adminSelection.OnAdminSelectedFingerprint += adminSelection_OnAdminSelectedFingerprint;
                adminSelection.OnResetAllData += adminSelection_OnResetAllData;
                adminSelection.OnGoToClockInScreen += adminSelection_OnGoToClockInScreen;
                adminSelection.OnGoToDashboard += adminSelection_OnGoToDashboard;


                adminDash.OnRegisterFingerPrint += adminDash_OnRegisterFingerPrint;
                adminDash.OpenGenericDialogBox += openGenericMsgDialogBox;
                adminDash.OpenOnScreenKeyboard += openOnScreenKeyboard;

                // The login page is the start screen; the header button stays hidden until a store
                // is chosen.
                MainContent.Content = loginPage;
                PunchInButton.Visibility = Visibility.Hidden;

                // updateTimeLabels does nothing until a store and a refresh time exist, so ticks
                // before login are harmless.
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(10);
                timer.Tick += timer_Tick;
                timer.Start();


                // Resume path: a stored DataManager with a non-zero GaltenixUserPk means a
                // previous session chose a store. The dashboard is restored without going through
                // login.
                if (NDBManager.GetInstance().DataManager != null)
                {
                    if (NDBManager.GetInstance().DataManager.GaltenixUserPk != 0)
                    {
                        selectedStore = NDBManager.GetInstance().DataManager.SelectedAppSite;
                        selectedCustomer = NDBManager.GetInstance().DataManager.SelectedCustomer;

                        var success = false;


                        // With SSO the stored email and password hash are sent again, then the
                        // redirect URL for the saved customer becomes the base URL for all later
                        // HTTP calls.
                        if (NDBManager.GetInstance().DataManager.IsSSOEnabled)
                        {
                            var response = RIBHttpHelper.GetInstance().doSSOLogin(NDBManager.GetInstance().DataManager.EmailIID, NDBManager.GetInstance().DataManager.PasswordHash, true);

                            if (response)
                            {
                                // The customer key is turned into a string by concatenation with
                                // an empty string.
                                var ssoResponse = RIBHttpHelper.GetInstance().GetSSOResponseCustomerAlreadySelected(selectedCustomer.PrimaryKey + "");
                                if (ssoResponse != null)
                                {
                                    HTTPHelper.getInstance().BaseUrl = ssoResponse.RedirectUrl;
                                    NDBManager.GetInstance().HwUniqueId = ssoResponse.HwUniqueId;
                                    success = true;
                                }
                            }
                            else
                            {
                                success = false;
                            }
                        }
                        else
                        {
                            // Without SSO the configured application URL is the base for HTTP
                            // calls.
                            HTTPHelper.getInstance().BaseUrl = WPFElvoNixSetup.GetInstance().AppUrl;
                            success = true;
                        }



                        // On failure the login page set above stays shown; on success the data
                        // fetch waits for its load before the scanner starts, and the HTTP thread
                        // starts last.
                        if (success)
                        {
                            MainContent.Content = dashboard;
                            updateTimeLabels();
                            StoreDataUpdater.SyncStoreData();
                            ForceDashboardDataFetch(true);
                            doStartScannerThread();
                            StoreCorpTabBorder.Visibility = Visibility.Visible;

                            if (selectedCustomer != null)
                            {
                                CorpIdTextBlock.Text = selectedCustomer.OrgName;
                                AvatarImg = selectedCustomer.AvatarImage;
                                OnPropertyChanged("AvatarImg");
                            }
                            else
                            {
                                CorpIdTextBlock.Text = NDBManager.GetInstance().DataManager.SelectedCustomer.OrgName;
                            }

                            if (selectedStore.City != null)
                            {
                                StoreIdLabel.Text = selectedStore.TextDescription;
                            }
                            else
                            {
                                StoreIdLabel.Text = NDBManager.GetInstance().DataManager.SelectedAppSite.TextDescription;
                            }


                            HeaderGrid.Visibility = Visibility.Visible;

                            PunchInButton.Content = PunchInButtonContent;
                            PunchInButton.Visibility = Visibility.Visible;

                            var brushConvert = new BrushConverter();
                            // The blue background goes with PunchInButtonContent in the default
                            // state; secondary screens switch the button to red with "Cancel".
                            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
                            isCancelButton = false;
                            Dashboard.isAllEmpTab = true;
                            StartHttpThread();
                        }
                        else
                        {
                            // Resume failed, so the user is left on the login page to sign in
                            // again.
                            logger.Error("ERROR STARTING APPLICATION!");
                        }
                    }
                }


                // Auto-update runs only when an update URL is configured and not empty.
                if (WPFElvoNixSetup.GetInstance().AutoUpdateUrl != null && WPFElvoNixSetup.GetInstance().AutoUpdateUrl != string.Empty)
                {
                    AutoUpdater.AutoUpdater.Start(WPFElvoNixSetup.GetInstance().AutoUpdateUrl);
                }

            }
            catch (Exception ex)
            {
                // Any exception while building the window is logged and the whole application
                // exits.
                logger.Error("ERROR STARTING APPLICATION!", ex);
                Application.Current.Shutdown();
            }

        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Default avatar from the application's own resources, shown until a customer with an
        /// avatar is chosen.
        /// </summary>
        private string avatarImg = @"pack://application:,,,/Resources/customerAvatar.png";

        /// <summary>
        /// CallerMemberName would fill the name when called from a property, but every caller here
        /// passes "AvatarImg" explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The setter raises no change notification, so each place that sets AvatarImg calls
        /// OnPropertyChanged("AvatarImg") right after.
        /// </summary>
        public string AvatarImg
        {
            get
            {
                return avatarImg;
            }
            set
            {
                avatarImg = value;
            }
        }


        /// <summary>
        /// Builds every dialog and keyboard window; calling it again would replace them with
        /// instances that have none of the constructor's event subscriptions.
        /// </summary>
        public void initializePopUps()
        {

            breakInConfirm = new BreakInConfirmation();
            breakOutConfirm = new BreakOutConfirmation();
            clockOutConfirm = new ClockOutConfirm();
            _genericMsgDialogBox = new GenericMsgDialogBox();
            galtenixKeyboard = new CustomKeyBoard();
            onScreenKeyBoard = new OnScreenKeyboard();
            retryDialogBox = new RetryAgainDialog();

        }

        private void openGenericMsgDialogBox(string msg)
        {
            // This is called from worker threads, so it marshals to the UI thread. If the window
            // is not visible, a plain MessageBox is shown instead of the owned dialog. Only one
            // message is shown at a time; messages reported while it is open are dropped.
            Dispatcher.Invoke(() =>
            {
                if (IsVisible)
                {
                    if (_genericMsgDialogBox.IsVisible)
                    {
                        return;
                    }
                    _genericMsgDialogBox.initializeDialog(msg);
                    _genericMsgDialogBox.Owner = this;
                    _genericMsgDialogBox.ShowDialog();

                    // ShowDialog blocks, so this check runs after the user closes the message; an
                    // error on the clock in/out screen sends the user back to the dashboard.
                    if (MainContent.Content == clockInOut)
                    {
                        goToDashBoard();
                    }

                }
                else
                {
                    MessageBox.Show("Connection has been lost. Please try again or wait for system to re-establish the connection. ", " ", MessageBoxButton.OK);
                }

            });


        }

        /// <summary>
        /// Same pattern as openGenericMsgDialogBox but with the retry dialog; messages that arrive
        /// while it is open are dropped.
        /// </summary>
        private void openGenericMsgDialogRetryFail(string msg, bool isRetryFail)
        {

            Dispatcher.Invoke(() =>
            {
                if (IsVisible)
                {
                    if (!retryDialogBox.IsVisible)
                    {
                        retryDialogBox.initializeDialog(msg);
                        retryDialogBox.Owner = this;
                        retryDialogBox.ShowDialog();

                        // A stored app site means a store session exists, so a failure that is not
                        // a retry failure returns to the dashboard.
                        if (!isRetryFail && NDBManager.GetInstance().DataManager.SelectedAppSite != null)
                        {
                            //There is an error, redirect the customer back to dashboard if it has already logged in
                            goToDashBoard();
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Connection has been lost. Please try again or wait for system to re-establish the connection. ", " ", MessageBoxButton.OK);
                }

            });

            

        }

        /// <summary>
        /// The window is dimmed and ShowDialog blocks until OK is pressed. Only after that are the
        /// stored data and session wiped. A message dialog that is already open takes this message
        /// instead, and the data is wiped at once.
        /// </summary>
        private void openMsgBoxAndLogOut(string msg)
        {
            if (IsVisible)
            {
                this.Dispatcher.Invoke(() =>
                {
                    _genericMsgDialogBox.initializeDialog(msg);
                    _genericMsgDialogBox.Owner = this;
                    // The window is dimmed only while the dialog is up; opacity is restored before
                    // logging out.
                    this.Opacity = 0.6;
                    if (!_genericMsgDialogBox.IsVisible)
                    {
                        _genericMsgDialogBox.ShowDialog();
                    }
                    this.Opacity = 1;
                    // Already on the UI thread here, so the Invoke inside deleteDataAndLogOut runs
                    // its work right away.
                    deleteDataAndLogOut();
                });
            }
            else
            {
                MessageBox.Show("We are currently under maintenance, Please try again after some time.");
            }
        }

        /// <summary>
        /// Shown non-modally, so the PIN screen underneath stays usable while it is open.
        /// </summary>
        private void openNumericKeyboard()
        {
            galtenixKeyboard.Owner = this;
            galtenixKeyboard.Show();
        }

        /// <summary>
        /// The keyboard is first bound to the control that asked for it and the page it sits on,
        /// then shown non-modally.
        /// </summary>
        private void openOnScreenKeyboard(object sender, ContentControl _currentPage)
        {
            onScreenKeyBoard.InitOnScreenKeyBoard(sender, _currentPage);
            onScreenKeyBoard.Owner = this;
            onScreenKeyBoard.Show();
        }

        /// <summary>
        /// Returns from the admin screens to the dashboard for the current store and puts the
        /// header button back to its default blue state.
        /// </summary>
        void adminSelection_OnGoToDashboard(object sender, JsonAlertEmployee emp)
        {
            MainContent.Content = dashboard;
            dashboard.initializeDataForStore(selectedStore, false);

            HeaderGrid.Visibility = Visibility.Visible;
            PunchInButton.Content = PunchInButtonContent;
            PunchInButton.Visibility = Visibility.Visible;
            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;
            ShowHeaderPanelDetails();

        }

        /// <summary>
        /// Each call with biometrics enabled builds a new scanning object and subscribes to it;
        /// with biometrics off it does nothing and scThread keeps its old value.
        /// </summary>
        public void doStartScannerThread()
        {

            if (NDBManager.GetInstance().DataManager.IsBiometricsEnabled)
            {
                scThread = new BiometricsScanningThread();
                scThread.OnScannerEvent += scThread_OnScannerEvent;
                scThread.OpenGenericDialogBox += openGenericMsgDialogBox;
                StartScannerThread();

            }
        }

        /// <summary>
        /// Lets a manager use the clock in/out screen for their own key.
        /// </summary>
        void adminSelection_OnGoToClockInScreen(object sender, JsonAlertEmployee adminEmployee)
        {
            MainContent.Content = clockInOut;
            clockInOut.InitData(adminEmployee.PrimaryKey);

            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;

            isCancelButton = true;
        }

        /// <summary>
        /// The scanner loop is stopped during registration; goToDashBoard and the Cancel path of
        /// PunchInButton_Click start it again when scThread exists and is not running.
        /// </summary>
        void adminDash_OnRegisterFingerPrint(object sender, bool success, string msg, JsonUIEmployee emp)
        {
            MainContent.Content = bioRegister;
            StopScannerThread();
            bioRegister.initializeForSelectedUser(emp);

            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;

            isCancelButton = true;
            StartDashBoardTimer();
        }

        /// <summary>
        /// The avatar is reset before logout so the login page does not show the old customer's
        /// image.
        /// </summary>
        private void adminSelection_OnResetAllData(object sender)
        {
            AvatarImg = @"pack://application:,,,/Resources/customerAvatar.png";
            OnPropertyChanged("AvatarImg");
            deleteDataAndLogOut();

        }

        /// <summary>
        /// Selections are cleared first, so a scanner event arriving before the threads stop fails
        /// the null checks in scThread_OnScannerEvent and is ignored.
        /// </summary>
        private void deleteDataAndLogOut()
        {
            Dispatcher.Invoke(() =>
            {
                selectedCustomer = null;
                selectedStore = null;
                NDBManager.GetInstance().DeleteAllData();
                StopScannerThread();
                StopHttpThread();
                MainContent.Content = loginPage;
                loginPage.init();
                PunchInButton.Visibility = Visibility.Collapsed;
                HeaderGrid.Visibility = Visibility.Collapsed;
            });
        }

        public void scThread_OnScannerEvent(object sender, JsonAlertEmployee selEmp)
        {
            // The scanned record is replaced by the cached employee with the same key when there
            // is one, so role flags and title come from the cache.
            if (NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(selEmp.PrimaryKey))
            {
                selEmp = NDBManager.GetInstance().DataManager.AllEmployeesCache[selEmp.PrimaryKey];
            }

            logger.Debug("SOMEONE SCANNED A FINGERPRINT! EMPLOYEE SCANNED IS:" + selEmp.Title);
            if (selectedCustomer != null && selectedStore != null && selEmp != null)
            {

                SetMainContentOnFingerPrintScanned(selEmp);
                
                
            }

        }


        /// <summary>
        /// Lets SetMainContentOnFingerPrintScanned pass itself to Dispatcher.Invoke.
        /// </summary>
        public delegate void SetMainContentCallback(JsonAlertEmployee emp);

        /// <summary>
        /// Called on the scanner thread, it re-invokes itself on the UI thread. A scan is ignored
        /// while a message dialog is open. If an employee is selected on the dashboard, a manager,
        /// owner or supervisor gets that employee's details. Otherwise a manager or owner goes to
        /// admin selection unless PIN entry is showing. For example, a manager scanning on the PIN
        /// screen, or a supervisor with nothing selected, reaches the last branch and opens clock
        /// in/out for their own key.
        /// </summary>
        private void SetMainContentOnFingerPrintScanned(JsonAlertEmployee alertEmp)
        {

            if (!MainContent.Dispatcher.CheckAccess())
            {

                var d = new SetMainContentCallback(SetMainContentOnFingerPrintScanned);
                // Invoke is synchronous, so the scanner thread waits until the screen change is
                // done.
                MainContent.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, d, alertEmp);

            }
            else
            {

                if (!_genericMsgDialogBox.IsVisible)
                {

                    // Keyboards are hidden so they do not stay on top of the new screen.
                    galtenixKeyboard.Hide();
                    onScreenKeyBoard.Hide();


                    if (dashboard.selectedUiEmployee != null)
                    {
                        if (alertEmp.IsManager || alertEmp.IsOwner || alertEmp.IsSupervisor)
                        {
                            MainContent.Content = empDetails;
                            empDetails.initialize(dashboard.selectedUiEmployee.JsonEmployee, dashboard.selectedUiEmployee);

                            PunchInButton.Content = "Back";
                            isCancelButton = true;

                            var brushConvert = new BrushConverter();
                            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");

                            ShowHeaderPanelDetails();
                            SettingsButtons.Visibility = Visibility.Hidden;

                            StartDashBoardTimer();
                        }
                        else
                        {
                            openGenericMsgDialogBox(" You are not authorized to see this information.");
                        }

                    }

                    else if ((alertEmp.IsManager || alertEmp.IsOwner) && MainContent.Content != _employeePinLogin)
                    {
                        MainContent.Content = adminSelection;
                        adminSelection.initialize(alertEmp);
                        PunchInButton.Content = "Cancel";
                        PunchInButton.Background = Brushes.Red;

                        isCancelButton = true;

                        HideHeaderPanelDetails();
                        StartDashBoardTimer();

                    }

                    else if (MainContent.Content == adminAuth)
                    {

                        openGenericMsgDialogBox("Please login with managerial credentials.");

                    }

                    else
                    {

                        MainContent.Content = clockInOut;
                        clockInOut.InitData(alertEmp.PrimaryKey);

                        PunchInButton.Content = "Cancel";
                        PunchInButton.Background = Brushes.Red;


                        isCancelButton = true;

                        HideHeaderPanelDetails();
                        StartDashBoardTimer();
                    }

                }
            }
        }

        /// <summary>
        /// After a registration the admin fingerprint list is shown again; the scanner stays
        /// stopped while on these screens.
        /// </summary>
        void bioRegister_OnFingerPrintRegistered(object sender, JsonAlertEmployee selectedEmployee)
        {
            MainContent.Content = adminDash;
            StopScannerThread();
            adminDash.initializeDataForStore(selectedStore);
            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;
            isCancelButton = true;
            StartDashBoardTimer();
        }

        /// <summary>
        /// The clock screen passes a plain employee, so it is wrapped in a JsonUIEmployee with the
        /// same title before registration.
        /// </summary>
        void clockInOut_OnRegisterFingerPrint(object sender, bool success, JsonAlertEmployee emp)
        {
            MainContent.Content = bioRegister;
            StopScannerThread();
            bioRegister.initializeForSelectedUser(new JsonUIEmployee { JsonEmployee = emp, Title = emp.Title });

            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;

            isCancelButton = true;
            StartDashBoardTimer();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            updateTimeLabels();

        }


        /// <summary>
        /// Converts the server's UTC time to the store's time zone, whose Java-style id is turned
        /// into a TimeZoneInfo. With TimeFormat "HH:mm", 13:05 store time shows "13:05" and the
        /// zone label shows only the store's Timezone text.
        /// </summary>
        void updateTimeLabels()
        {
            if (selectedStore != null && dashboard.RefreshTimeStr != null)
            {
                // Server based timezone is SET
                var curtimeZoneInfo = Utils.JavaTimeZoneToTimeZoneInfo(selectedStore.FullTimeZone);

                if (NDBManager.GetInstance().DataManager.TimeFormat.Equals("HH:mm"))
                {
                    TimeLabel.Content = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), curtimeZoneInfo).ToString(NDBManager.GetInstance().DataManager.TimeFormat);
                    TimeLabelAMPM.Content = selectedStore.Timezone;
                }
                else
                {
                    TimeLabel.Content = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), curtimeZoneInfo).ToString("h:mm");
                    // "%t" gives only the first letter of the designator, or nothing where the
                    // culture has none. For example, 13:05 store time shows "1:05" and "P, "
                    // followed by the store's Timezone text.
                    TimeLabelAMPM.Content = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), curtimeZoneInfo).ToString("%t") + ", " + selectedStore.Timezone;
                }

                FullDateLabel.Content = TimeZoneInfo.ConvertTimeFromUtc(NDBManager.GetInstance().DataManager.SelectedAppSite.getServerTime(), curtimeZoneInfo).ToString("ddd, MMM dd,yyyy");

                // The dashboard's last refresh time is updated on every tick, not only when data
                // changes.
                dashboard.RefreshTimer.Text = "Last Updated on " + dashboard.RefreshTimeStr;

            }

        }

        /// <summary>
        /// The customer is also stored in DataManager, where storeSelectorControl_OnStoreSelected
        /// reads it first; the header button stays hidden until a store is picked.
        /// </summary>
        private void LoginPageOnGoToStoreSelector(object sender, bool success, JsonCustomer jsonCustomer)
        {
            MainContent.Content = storeSelectorControl;
            selectedCustomer = jsonCustomer;

            NDBManager.GetInstance().DataManager.SelectedCustomer = jsonCustomer;
            storeSelectorControl.initData(selectedCustomer);
            PunchInButton.Content = PunchInButtonContent;
            PunchInButton.Visibility = Visibility.Hidden;

            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;


            ShowHeaderPanelDetails();
        }

        /// <summary>
        /// Reached when the login returns customers to pick from; the chosen one goes to
        /// customerSelectionControl_OnCustomerSelected.
        /// </summary>
        private void LoginPageOnGoToCustomerSelection(object sender, bool success, JsonLoginResponse loginResponse)
        {

            customerSelectionControl.initDataFromServer(loginResponse);
            MainContent.Content = customerSelectionControl;
            PunchInButton.Visibility = Visibility.Hidden;
        }

        void breakInConfirm_OnBreakInConfirmed(object sender, bool success, string msg, JsonAlertEmployee selectedEmployee)
        {
            MainContent.Content = dashboard;
            breakInConfirm.Hide();
            // The break button text is flipped so the clock screen offers the opposite action next
            // time it opens.
            clockInOut.BreakButtonTextBlock.Text = "End Break";
            // False means the fetch does not wait for its data before returning, unlike the store
            // selection and resume paths.
            ForceDashboardDataFetch(false);
            IsEnabled = true;
            Opacity = 5;
            PunchInButton.Visibility = Visibility.Visible;
            PunchInButton.Content = PunchInButtonContent;
            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;
            ShowHeaderPanelDetails();
        }

        void breakOutConfirm_OnBreakOutConfirmed(object sender, bool success, string msg, JsonAlertEmployee selectedEmployee)
        {
            MainContent.Content = dashboard;
            breakOutConfirm.Hide();
            IsEnabled = true;
            Opacity = 5;
            clockInOut.BreakButtonTextBlock.Text = "Start Break";
            ForceDashboardDataFetch(false);
            PunchInButton.Visibility = Visibility.Visible;
            PunchInButton.Content = PunchInButtonContent;
            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;
            ShowHeaderPanelDetails();

        }

        /// <summary>
        /// The window is disabled and dimmed while the modal dialog is open; the confirmed handler
        /// enables it again. With confirm dialogs switched off nothing further happens here.
        /// </summary>
        void clockInOut_OnBreakOut(object sender, bool success, string msg, JsonAlertEmployee emp)
        {
            breakOutConfirm.initData(emp);

            if (WPFElvoNixSetup.GetInstance().isShowConfirmDialog)
            {
                this.IsEnabled = false;
                this.Opacity = 0.4;
                breakOutConfirm.Owner = this;
                breakOutConfirm.ShowDialog();
            }
        }

        void clockInOut_OnBreakIn(object sender, bool success, string msg, JsonAlertEmployee emp)
        {
            breakInConfirm.initData(emp);
            if (WPFElvoNixSetup.GetInstance().isShowConfirmDialog)
            {
                this.IsEnabled = false;
                this.Opacity = 0.4;
                breakInConfirm.Owner = this;
                breakInConfirm.ShowDialog();
            }
        }

        /// <summary>
        /// Unlike the login path, this does not write the customer to DataManager; the store
        /// handler falls back to this field when DataManager has none.
        /// </summary>
        void customerSelectionControl_OnCustomerSelected(object sender, bool success, string msg, JsonCustomer sCust)
        {
            selectedCustomer = sCust;

            MainContent.Content = storeSelectorControl;
            storeSelectorControl.initData(selectedCustomer);
            PunchInButton.Content = PunchInButtonContent;
            PunchInButton.Visibility = Visibility.Hidden;

            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;

            ShowHeaderPanelDetails();

        }

        void storeSelectorControl_OnStoreSelected(object sender, bool success, string msg, JsonCustomerAppSite store)
        {
            selectedStore = store;
            // Prefers the customer stored in DataManager and falls back to the one chosen on the
            // selection screen.
            selectedCustomer = NDBManager.GetInstance().DataManager.SelectedCustomer ?? selectedCustomer;
            HeaderGrid.Visibility = Visibility.Visible;


            MainContent.Content = dashboard;

            // True makes the first load wait for the data, so the dashboard is filled before the
            // scanner and HTTP threads start below.
            ForceDashboardDataFetch(true);

            StoreCorpTabBorder.Visibility = Visibility.Visible;
            doStartScannerThread();

            if (selectedCustomer != null)
            {
                CorpIdTextBlock.Text = selectedCustomer.OrgName;
                AvatarImg = selectedCustomer.AvatarImage;
                OnPropertyChanged("AvatarImg");
            }
            else
            {
                CorpIdTextBlock.Text = NDBManager.GetInstance().DataManager.SelectedCustomer.OrgName;
                AvatarImg = NDBManager.GetInstance().DataManager.SelectedCustomer.AvatarImage;
                OnPropertyChanged("AvatarImg");
            }

            if (store.City != null)
            {
                StoreIdLabel.Text = selectedStore.TextDescription;
            }
            else
            {
                StoreIdLabel.Text = store.TextDescription;
            }


            PunchInButton.Content = PunchInButtonContent;
            PunchInButton.Visibility = Visibility.Visible;
            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;
            StartHttpThread();
            ShowHeaderPanelDetails();
        }


        /// <summary>
        /// Handler for the per-clock-in dialog; restores the window and the default header button
        /// and refreshes the dashboard.
        /// </summary>
        void ClockInConfirmControlOnClockInConfirmed(object sender, bool success, string msg, JsonAlertEmployee selectedEmployee)
        {
            MainContent.Content = dashboard;
            clockInOut.BreakButtonTextBlock.Opacity = 5;
            IsEnabled = true;
            Opacity = 5;
            ForceDashboardDataFetch(false);

            PunchInButton.Content = PunchInButtonContent;
            PunchInButton.Visibility = Visibility.Visible;
            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;

            ShowHeaderPanelDetails();

        }


        /// <summary>
        /// After a confirmed clock-out the dialog is hidden for reuse and the dashboard is
        /// refreshed without waiting.
        /// </summary>
        void clockOutConfirm_OnClockOutConfirmed(object sender, bool success, JsonAlertEmployee selectedEmployee)
        {
            MainContent.Content = dashboard;
            clockOutConfirm.Hide();
            IsEnabled = true;
            Opacity = 5;
            ForceDashboardDataFetch(false);

            PunchInButton.Content = PunchInButtonContent;
            PunchInButton.Visibility = Visibility.Visible;
            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
            isCancelButton = false;

            ShowHeaderPanelDetails();

        }

        /// <summary>
        /// "Back" keeps the blue background but sets isCancelButton, so the header button returns
        /// to the dashboard; settings stay hidden on the details screen.
        /// </summary>
        void dashboard_OnEmployeeClicked(object sender, bool success, string msg, JsonAlertEmployee emp, JsonUIEmployee uiEmployee)
        {
            MainContent.Content = empDetails;
            empDetails.initialize(emp, uiEmployee);

            PunchInButton.Content = "Back";
            isCancelButton = true;

            var brushConvert = new BrushConverter();
            PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");

            ShowHeaderPanelDetails();
            SettingsButtons.Visibility = Visibility.Hidden;

            StartDashBoardTimer();

        }


        /// <summary>
        /// A new dialog with fresh subscriptions is built on each clock-in. It is shown only when a
        /// confirm or notes setting is on and the employee has a shift note; otherwise nothing is
        /// shown from here.
        /// </summary>
        void clockInOut_OnClockIn(object sender, bool success, string msg, JsonAlertEmployee selectedEmployee)
        {
            _clockInConfirmControl = new ClockInConfirm();
            _clockInConfirmControl.OnPunchInConfirmed += ClockInConfirmControlOnClockInConfirmed;
            _clockInConfirmControl.OpenGenericDialogBox += openGenericMsgDialogBox;
            _clockInConfirmControl.initData(selectedEmployee);
            if (WPFElvoNixSetup.GetInstance().isShowConfirmDialog || NDBManager.GetInstance().DataManager.ShowNotesOnPunchInPunchOut)
            {
                if (_clockInConfirmControl.isEmpHaveShiftNote)
                {
                    this.IsEnabled = true;
                    this.Opacity = 0.4;
                    _clockInConfirmControl.Owner = this;
                    _clockInConfirmControl.ShowDialog();
                }
            }
        }

        /// <summary>
        /// A correct PIN opens the clock in/out screen for the key the server returned.
        /// </summary>
        void EmployeePinLoginOnPunchIn(object sender, bool success, JsonPinAuthenticationResponse pinResponse)
        {
            MainContent.Content = clockInOut;
            clockInOut.InitData(pinResponse.EmpPk);

            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;
            isCancelButton = true;
        }

        /// <summary>
        /// Unlike breaks and clock-in, clock-out always shows its confirmation dialog, whatever the
        /// settings.
        /// </summary>
        void clockInOut_OnClockOut(object sender, bool success, string msg, JsonAlertEmployee selectedEmployee)
        {
            this.IsEnabled = true;
            this.Opacity = 0.4;
            clockOutConfirm.initData(selectedEmployee);
            clockOutConfirm.Owner = this;
            clockOutConfirm.ShowDialog();
        }

        /// <summary>
        /// Settings are made visible first; the PIN branch hides them again through
        /// HideHeaderPanelDetails. The Cancel branch does less than goToDashBoard: it does not hide
        /// dialogs and has no guard for fingerprint registration.
        /// </summary>
        private void PunchInButton_Click(object sender, RoutedEventArgs e)
        {
            SettingsButtons.Visibility = Visibility.Visible;
            if (!isCancelButton)
            {
                _employeePinLogin.InitializeData(selectedStore);
                MainContent.Content = _employeePinLogin;

                PunchInButton.Content = "Cancel";
                PunchInButton.Background = Brushes.Red;

                isCancelButton = true;

                HideHeaderPanelDetails();
                StartDashBoardTimer();
            }
            else
            {
                MainContent.Content = dashboard;
                dashboard.clearSelections();
                PunchInButton.Content = PunchInButtonContent;
                var brushConvert = new BrushConverter();
                PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
                isCancelButton = false;
                galtenixKeyboard.Hide();
                onScreenKeyBoard.Hide();

                if (scThread != null)
                {
                    if (!scThread.IsRunning)
                    {
                        doStartScannerThread();
                    }
                }

                ShowHeaderPanelDetails();

            }

        }


        /// <summary>
        /// Same as the default branch of PunchInButton_Click, raised by the dashboard.
        /// </summary>
        public void OnEmployeeClicked_goOnPinLogin()
        {
            _employeePinLogin.InitializeData(selectedStore);
            MainContent.Content = _employeePinLogin;

            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;

            isCancelButton = true;

            HideHeaderPanelDetails();
            StartDashBoardTimer();
        }

        /// <summary>
        /// Does nothing on the login and selection screens, where no store session exists yet.
        /// </summary>
        public void goToDashBoard()
        {
            if (MainContent.Content != customerSelectionControl && MainContent.Content != storeSelectorControl &&
                MainContent.Content != loginPage)
            {


                // A registration with at least one scan taken is not interrupted; the idle timer
                // has already stopped itself, so it does not fire again until StartDashBoardTimer
                // is called.
                if (MainContent.Content == bioRegister && bioRegister.scanCount > 0)
                {
                    return;
                }

                IsEnabled = true;
                Opacity = 5;
                if (_clockInConfirmControl != null)
                {
                    // The clock-in dialog is closed since a new one is built each time; the reused
                    // dialogs are only hidden.
                    _clockInConfirmControl.Close();
                }
                clockOutConfirm.Hide();
                breakInConfirm.Hide();
                breakOutConfirm.Hide();
                _genericMsgDialogBox.Hide();
                galtenixKeyboard.Hide();
                onScreenKeyBoard.Hide();

                MainContent.Content = dashboard;
                dashboard.clearSelections();

                PunchInButton.Content = PunchInButtonContent;
                var brushConvert = new BrushConverter();
                PunchInButton.Background = (Brush)brushConvert.ConvertFrom("#578ebe");
                isCancelButton = false;

                if (scThread != null)
                {
                    if (!scThread.IsRunning)
                    {
                        doStartScannerThread();
                    }
                }

                ShowHeaderPanelDetails();

            }


        }

        /// <summary>
        /// Leaving during customer or store selection deletes all stored data, so no half-finished
        /// session is resumed; otherwise, without auto-login, only cached images are deleted.
        /// </summary>
        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            try
            {


                if (MainContent.Content == customerSelectionControl || MainContent.Content == storeSelectorControl)
                {
                    NDBManager.GetInstance().DeleteAllData();
                }
                else if (!NDBManager.GetInstance().IsAutoLoginEnabled)
                {
                    NDBManager.GetInstance().DeleteImageCache();
                }
                StopScannerThread();
                StopHttpThread();

                // Checks the lock once and waits 10 ms once; it does not loop until the files are
                // free.
                if (NDBManager.GetInstance().IsDBFilesLocked())
                {
                    Thread.Sleep(10);
                }
                dashboard = null;
                Application.Current.Shutdown();
            }
            catch (Exception)
            {
                MainWindow.logger.Error("ERROR CLOSING BIOMETRICS SCANNER THREAD!");
            }
        }

        /// <summary>
        /// Settings lead to the manager login screen; a manager fingerprint scan goes to admin
        /// selection through the scanner handler.
        /// </summary>
        private void SettingsButtons_OnClick(object sender, RoutedEventArgs e)
        {
            MainContent.Content = adminAuth;
            adminAuth.InitializeData(selectedStore);
            PunchInButton.Visibility = Visibility.Visible;
            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;

            isCancelButton = true;
            HideHeaderPanelDetails();
            StartDashBoardTimer();
        }

        /// <summary>
        /// Leaves PunchInButton as it is, so the Cancel button stays usable while the header
        /// details are hidden.
        /// </summary>
        private void HideHeaderPanelDetails()
        {
            TimeStoreDataPanel.Visibility = Visibility.Hidden;
            SettingsButtons.Visibility = Visibility.Hidden;
            LogoImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Also makes PunchInButton visible, which callers like the Back path rely on.
        /// </summary>
        private void ShowHeaderPanelDetails()
        {
            TimeStoreDataPanel.Visibility = Visibility.Visible;
            PunchInButton.Visibility = Visibility.Visible;
            SettingsButtons.Visibility = Visibility.Visible;
            LogoImage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Fingerprint management stops the scanner loop until the user returns to the dashboard.
        /// </summary>
        private void adminSelection_OnAdminSelectedFingerprint(object sender)
        {
            MainContent.Content = adminDash;

            StopScannerThread();
            adminDash.initializeDataForStore(selectedStore);
            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;
            isCancelButton = true;
            ShowHeaderPanelDetails();
            SettingsButtons.Visibility = Visibility.Hidden;
            StartDashBoardTimer();
        }

        /// <summary>
        /// If the key is not in the employee cache, initialize is not called and adminSelection is
        /// shown without new data.
        /// </summary>
        private void adminAuth_OnManagerPunchIn(object sender, bool success, long empPk)
        {
            logger.Debug("MANAGER AUTHENTICATED!");
            if (NDBManager.GetInstance().DataManager.AllEmployeesCache.ContainsKey(empPk))
            {
                var emp = NDBManager.GetInstance().DataManager.AllEmployeesCache[empPk];
                adminSelection.initialize(emp);
            }
            MainContent.Content = adminSelection;
            PunchInButton.Content = "Cancel";
            PunchInButton.Background = Brushes.Red;

            isCancelButton = true;
            HideHeaderPanelDetails();
            StartDashBoardTimer();
        }

        /// <summary>
        /// Errors while stopping are logged and swallowed so logout and close can go on; the field
        /// is left set.
        /// </summary>
        public void StopHttpThread()
        {
            try
            {
                if (httpDataThread != null)
                {
                    httpDataThread.Stop();
                }
            }
            catch (Exception e)
            {
                logger.Error("Error Stopping Http Data Thread", e);
            }
        }

        /// <summary>
        /// Each call builds a new HttpDataThread and overwrites the field; StopHttpThread stops
        /// only the one currently held.
        /// </summary>
        public void StartHttpThread()
        {
            try
            {
                httpDataThread = new HttpDataThread();
                httpDataThread.Start();
                httpDataThread.OnBiometricsFlagChanged += httpDataThread_OnBiometricsFlagChanged;
            }
            catch (Exception e)
            {
                logger.Error("Error Starting Htpp Thread", e);
            }
        }

        /// <summary>
        /// A true flag starts scanning, building the scanning object when none exists, except on
        /// the registration and admin fingerprint screens, which keep the scanner stopped.
        /// </summary>
        private void httpDataThread_OnBiometricsFlagChanged(bool changed)
        {

            Dispatcher.Invoke(() =>
            {

                if (changed && (MainContent.Content != bioRegister && MainContent.Content != adminDash))
                {
                    if (scThread == null)
                    {
                        doStartScannerThread();

                    }
                    else
                    {
                        StartScannerThread();
                    }

                }
                else
                {
                    // Stop the Scanner thread if it is running.
                    StopScannerThread();
                }

            });

        }

        /// <summary>
        /// Errors are logged and swallowed so a failed fetch does not break the screen change that
        /// called it.
        /// </summary>
        private void ForceDashboardDataFetch(bool isWaitForDataLoad)
        {
            try
            {
                dashboard.manualDataFetch(selectedStore, isWaitForDataLoad);
            }
            catch (Exception e)
            {
                logger.Error("Error in ForceFetchData", e);
            }
        }

        /// <summary>
        /// Does nothing when biometrics never built a scanning object or when it is already
        /// running; devices are set up again before each new thread.
        /// </summary>
        public void StartScannerThread()
        {
            if (scThread != null)
            {
                if (!scThread.IsRunning)
                {
                    scThread.InitializeDevices();

                    scannerThread = new Thread(scThread.Run);

                    scannerThread.Start();
                }
            }

        }



        /// <summary>
        /// IsRunning is cleared before Stop so goToDashBoard and the Cancel path see the scanner as
        /// stopped and can start it again.
        /// </summary>
        public void StopScannerThread()
        {
            if (scThread != null)
            {
                scThread.IsRunning = false;
                scThread.Stop();
                if (scannerThread != null)
                {
                    scannerThread.Abort();
                    scannerThread = null;
                }
            }


        }

        /// <summary>
        /// Stops any running idle timer and builds a new one from ScreenIdleSeconds. The global
        /// input hook sets Interval again on each mouse button or key press, which restarts a
        /// running DispatcherTimer; with 30 seconds, a tap at second 20 moves the timeout to 30
        /// seconds after the tap.
        /// </summary>
        public void StartDashBoardTimer()
        {
            var isFirstStart = idleTimer == null;
            if (idleTimer != null)
            {
                if (idleTimer.IsEnabled)
                {
                    idleTimer.Stop();
                }
            }


            // The old timer's Tick handler stays attached but that timer is stopped, so only this
            // new one can return to the dashboard.
            idleTimer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(WPFElvoNixSetup.GetInstance().ScreenIdleSeconds)
            };
            idleTimer.Tick += (param0, param1) =>
            {
                idleTimer.Stop();
                goToDashBoard();
            };
            idleTimer.Start();

            // The handler below reads the field, so it is added on the first call only.
            if (!isFirstStart)
            {
                return;
            }

            // Subscribe to Idle screen.

            InputManager.Current.PostProcessInput += (s, r) =>
            {
                if (r.StagingItem.Input is MouseButtonEventArgs || r.StagingItem.Input is KeyEventArgs)
                {
                    idleTimer.Interval = TimeSpan.FromSeconds(WPFElvoNixSetup.GetInstance().ScreenIdleSeconds);
                }
            };

        }

        /// <summary>
        /// Lets other code check whether a store session has been started yet.
        /// </summary>
        public Boolean isOnLoginPage()
        {
            if (MainContent.Content == loginPage)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts only the clock-out and clock-in confirmations and the message dialog; break
        /// dialogs, the retry dialog and keyboards are not checked.
        /// </summary>
        public Boolean IsAnyOtherWindowOpen()
        {
            if (clockOutConfirm.IsVisible || _clockInConfirmControl != null && _clockInConfirmControl.IsVisible || _genericMsgDialogBox.IsVisible)
            {
                return true;
            }

            return false;
        }
    }
}
