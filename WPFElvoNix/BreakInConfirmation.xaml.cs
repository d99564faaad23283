/*
 * Asks whether to start a break for an employee and, on confirmation, calls startBreak through
 * ClockInConfirm.CallServer, reporting the outcome with OnBreakInConfirmed. When
 * isShowConfirmDialog is off, initData skips the question and calls the server itself, so the
 * event fires during initData.
 */
using System.Windows;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for BreakInConfirmation.xaml. When MainWindow shows no dialog,
    /// initData calls the server at once.
    /// </summary>
    public partial class BreakInConfirmation : Window
    {
        public delegate void BreakInConfirmedHandler(object sender, bool success, string msg, JsonAlertEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);

        private JsonAlertEmployee employee;

        public event BreakInConfirmedHandler OnBreakInConfirmed;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;

        public BreakInConfirmation()
        {
            InitializeComponent();
        }

        public void initData(JsonAlertEmployee emp)
        {
            employee = emp;
            MsgTextBlock.Text = "Start a break for " + emp.Title + "?";
            if (!WPFElvoNixSetup.GetInstance().isShowConfirmDialog)
            {
                CallServer();
            }
        }

        private void CallServer()
        {
            string msg;
            // A refusal reaches OpenGenericDialogBox through the lambda. The success flag and msg
            // are passed on in every case, so the subscriber sees failures too.
            var success = ClockInConfirm.CallServer(() => RIBHttpHelper.GetInstance().startBreak(employee.PrimaryKey), m => OpenGenericDialogBox(m), out msg);
            OnBreakInConfirmed(this, success, msg, employee);
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            CallServer();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The owner is re-enabled and made opaque again before this window goes away. Hide
            // rather than Close keeps the window usable for another initData.
            Owner.IsEnabled = true;
            Owner.Opacity = 1;
            Hide();
        }
    }
}
