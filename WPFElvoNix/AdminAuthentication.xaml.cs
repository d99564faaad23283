/*
 * Checks a typed PIN and lets only a manager or owner through. buttonClick hands the PIN box to
 * EmployeePinLogin.CheckPin, which reports problems through the OpenGenericDialogBox callback. A
 * manager or owner result raises OnManagerPunchIn with that employee's key, and any other employee
 * gets a dialog message instead. OnManagerPunchIn, OpenGenericDialogBox and OpenCustomKeyboard are
 * raised with no null check, so they must be subscribed before use.
 */
using System.Windows;
using System.Windows.Controls;
using WPFElvoNix.JSONModel;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for AdminAuthentication.xaml. Only a manager's or owner's PIN opens the
    /// settings.
    /// </summary>
    public partial class AdminAuthentication : UserControl
    {
        public delegate void ManagerPunchInHandler(object sender, bool success, long empPk);
        public delegate void OpenGenericDialogBoxHandler(string msg);
        public delegate void OpenCustomKeyboardHandler();

        public event ManagerPunchInHandler OnManagerPunchIn;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;
        public event OpenCustomKeyboardHandler OpenCustomKeyboard;

        public AdminAuthentication()
        {
            InitializeComponent();
        }

        public void InitializeData(JsonCustomerAppSite store)
        {
            // A null store shows an empty store name. The PIN is cleared on every call so an
            // earlier entry does not carry over.
            StoreTextBlock.Text = store == null ? string.Empty : store.TextDescription;
            PinBox.Password = string.Empty;
        }

        public void buttonClick(object sender)
        {
            // The lambda forwards messages to whichever handler is subscribed when CheckPin calls
            // it. A null result ends the attempt with no further message from this method.
            var pinResponse = EmployeePinLogin.CheckPin(PinBox, msg => OpenGenericDialogBox(msg));
            if (pinResponse == null)
            {
                return;
            }
            if (pinResponse.IsManager || pinResponse.IsOwner)
            {
                // The success flag is always true here; the subscriber learns who signed in from
                // empPk.
                OnManagerPunchIn(this, true, pinResponse.EmpPk);
            }
            else
            {
                OpenGenericDialogBox("Please login with managerial credentials.");
            }
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {
            buttonClick(sender);
        }

        private void PinBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // OpenKeyboardFor decides whether the custom keyboard applies to this box, and only
            // then is the subscriber asked to show it.
            if (EmployeePinLogin.OpenKeyboardFor(PinBox, this))
            {
                OpenCustomKeyboard();
            }
        }
    }
}
