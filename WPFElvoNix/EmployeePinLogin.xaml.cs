/*
 * Takes an employee's PIN and hands the server's answer to whoever handles OnPunchIn. Focusing the
 * PIN box binds MainWindow's numeric keyboard through OpenKeyboardFor, then raises
 * OpenCustomKeyboard. Submit, or the keyboard's Enter, runs buttonClick, which calls CheckPin and
 * raises OnPunchIn only when a response came back. OpenKeyboardFor and CheckPin are static and
 * take the box as an argument, so they rely on no state of this control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NLog;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for EmployeePinLogin.xaml. The PIN is typed on MainWindow's numeric
    /// keyboard, whose Enter calls buttonClick.
    /// </summary>
    public partial class EmployeePinLogin : UserControl
    {
        public delegate void PunchInHandler(object sender, bool success, JsonPinAuthenticationResponse pinResponse);
        public delegate void OpenGenericDialogBoxHandler(string msg);
        public delegate void OpenCustomKeyboardHandler();

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public event PunchInHandler OnPunchIn;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;
        public event OpenCustomKeyboardHandler OpenCustomKeyboard;

        public EmployeePinLogin()
        {
            InitializeComponent();
        }

        public void InitializeData(JsonCustomerAppSite store)
        {
            StoreTextBlock.Text = store == null ? string.Empty : store.TextDescription;
            PinBox.Password = string.Empty;
        }

        public void buttonClick(object sender)
        {
            // Messages from CheckPin go to the page's dialog event instead of a local display.
            var pinResponse = CheckPin(PinBox, msg => OpenGenericDialogBox(msg));
            if (pinResponse != null)
            {
                // A failed check raises no OnPunchIn, so success is always true here.
                OnPunchIn(this, true, pinResponse);
            }
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            buttonClick(sender);
        }

        private void PinBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // OpenCustomKeyboard is raised only after initData has bound the keyboard to this box.
            if (OpenKeyboardFor(PinBox, this))
            {
                OpenCustomKeyboard();
            }
        }

        /// <summary>
        /// Binds MainWindow's numeric keyboard to pinBox; false when the custom keyboard is off.
        /// </summary>
        internal static bool OpenKeyboardFor(PasswordBox pinBox, UserControl page)
        {
            if (!WPFElvoNixSetup.GetInstance().IsCustomKeyboardEnabled)
            {
                return false;
            }
            // The box's top-left corner in screen coordinates is passed to initData with the box
            // and page.
            var corner = pinBox.PointToScreen(new Point(0, 0));
            MainWindow.galtenixKeyboard.initData(pinBox, page, corner.X, corner.Y);
            return true;
        }

        /// <summary>
        /// Checks the typed PIN with the server and clears it. An empty PIN and a refused one are
        /// shown through showMessage and give null.
        /// </summary>
        internal static JsonPinAuthenticationResponse CheckPin(PasswordBox pinBox, Action<string> showMessage)
        {
            var pin = pinBox.Password;
            // The box is cleared before anything is checked, so it is empty after every outcome.
            pinBox.Password = string.Empty;
            if (pin.Length == 0)
            {
                showMessage("Please enter your PIN.");
                return null;
            }
            try
            {
                var pinResponse = RIBHttpHelper.GetInstance().authenticatePin(pin);
                if (pinResponse != null)
                {
                    // The keyboard stays open when the reply is null; that case also returns null
                    // without showing a message.
                    MainWindow.galtenixKeyboard.Hide();
                }
                return pinResponse;
            }
            catch (Exception ex)
            {
                // The exception's own message is what the user sees.
                logger.Debug(ex, "PIN refused");
                showMessage(ex.Message);
                return null;
            }
        }
    }
}
