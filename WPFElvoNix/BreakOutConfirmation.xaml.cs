/*
 * Asks whether to end an employee's break and, on confirmation, calls endBreak through
 * ClockInConfirm.CallServer, reporting the outcome with OnBreakOutConfirmed. When
 * isShowConfirmDialog is off, initData calls the server straight away, so the event fires during
 * initData.
 */
using System.Windows;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for BreakOutConfirmation.xaml. When MainWindow shows no dialog,
    /// initData calls the server at once.
    /// </summary>
    public partial class BreakOutConfirmation : Window
    {
        public delegate void BreakOutConfirmedHandler(object sender, bool success, string msg, JsonAlertEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);

        private JsonAlertEmployee employee;

        public event BreakOutConfirmedHandler OnBreakOutConfirmed;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;

        public BreakOutConfirmation()
        {
            InitializeComponent();
        }

        public void initData(JsonAlertEmployee emp)
        {
            employee = emp;
            MsgTextBlock.Text = "End the break of " + emp.Title + "?";
            if (!WPFElvoNixSetup.GetInstance().isShowConfirmDialog)
            {
                CallServer();
            }
        }

        private void CallServer()
        {
            string msg;
            // A refusal is shown through OpenGenericDialogBox by way of the lambda. The success
            // flag and msg go to the subscriber whether or not the call worked.
            var success = ClockInConfirm.CallServer(() => RIBHttpHelper.GetInstance().endBreak(employee.PrimaryKey), m => OpenGenericDialogBox(m), out msg);
            OnBreakOutConfirmed(this, success, msg, employee);
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            CallServer();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel restores the owner's enabled state and opacity. Hiding instead of closing
            // lets the same window serve the next initData.
            Owner.IsEnabled = true;
            Owner.Opacity = 1;
            Hide();
        }
    }
}
