/*
 * Asks to clock an employee out, collecting notes and, when the store takes tips, a tip amount.
 * Confirm checks the tips, hides the on-screen keyboard, sends punchOut with the notes and tips
 * through ClockInConfirm.CallServer, and then raises OnClockOutConfirmed with the result. initData
 * resets both fields each time, so the same window can be reused for another employee.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for ClockOutConfirm.xaml: the clock-out with the employee's notes, and
    /// tips when the store takes them.
    /// </summary>
    public partial class ClockOutConfirm : Window
    {
        public delegate void ClockOutConfirmedHandler(object sender, bool success, JsonAlertEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);
        public delegate void OpenOnScreenKeyboardHandler(object sender, ContentControl page);

        private JsonAlertEmployee employee;

        public event ClockOutConfirmedHandler OnClockOutConfirmed;
        public event OpenGenericDialogBoxHandler openGenericDialogBox;
        public event OpenOnScreenKeyboardHandler OpenOnScreenKeyboard;

        public ClockOutConfirm()
        {
            InitializeComponent();
        }

        public void initData(JsonAlertEmployee emp)
        {
            employee = emp;
            NameTextBlock.Text = "Clock out " + emp.Title + "?";
            NotesTextBox.Text = string.Empty;
            TipsTextBox.Text = string.Empty;
            // Collapsed when tips are off, which also makes ConfirmButton_Click skip the tip check
            // and send 0.
            TipsPanel.Visibility = NDBManager.GetInstance().DataManager.EnableTips ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Field_GotFocus(object sender, RoutedEventArgs e)
        {
            if (WPFElvoNixSetup.GetInstance().IsCustomKeyboardEnabled && OpenOnScreenKeyboard != null)
            {
                OpenOnScreenKeyboard(sender, this);
            }
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            double tips = 0;
            // Tips are parsed only when the panel is visible and the box is not blank; otherwise
            // tips keeps its starting value of 0. Parsing follows the current culture, so under a
            // culture that uses a dot for decimals "12.50" reads as twelve and a half. Text that
            // fails to parse keeps the window open and shows a message.
            if (TipsPanel.Visibility == Visibility.Visible && TipsTextBox.Text.Trim().Length > 0
                && !double.TryParse(TipsTextBox.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out tips))
            {
                openGenericDialogBox("Please enter the tips as an amount, such as 12.50.");
                return;
            }
            MainWindow.onScreenKeyBoard.Hide();
            string msg;
            // Only the success flag is passed on, not msg. A refusal has already been shown
            // through openGenericDialogBox by the lambda.
            var success = ClockInConfirm.CallServer(() => RIBHttpHelper.GetInstance().punchOut(employee.PrimaryKey, NotesTextBox.Text, tips),
                m => openGenericDialogBox(m), out msg);
            OnClockOutConfirmed(this, success, employee);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.onScreenKeyBoard.Hide();
            // Only the owner's opacity is restored here. Hide rather than Close lets initData
            // reuse the window.
            Owner.Opacity = 1;
            Hide();
        }
    }
}
