using System;
using System.Linq;
using System.Windows;
using NLog;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for ClockInConfirm.xaml. Shows the employee's shift notes before the
    /// clock-in; when MainWindow shows no dialog, initData clocks in at once.
    /// </summary>
    public partial class ClockInConfirm : Window
    {
        public delegate void PunchInConfirmedHandler(object sender, bool success, string msg, JsonAlertEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The text a shift carries when the server sent no notes.
        /// </summary>
        private const string NoShiftNotes = "No Shift Notes Available.";

        private JsonAlertEmployee employee;
        public bool isEmpHaveShiftNote;

        public event PunchInConfirmedHandler OnPunchInConfirmed;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;

        public ClockInConfirm()
        {
            InitializeComponent();
        }

        public void initData(JsonAlertEmployee emp)
        {
            employee = emp;
            var notes = emp.ShiftArray.Select(shift => shift.ShiftNotes)
                .Where(note => !string.IsNullOrWhiteSpace(note) && note != NoShiftNotes).ToList();
            isEmpHaveShiftNote = notes.Count > 0;
            NameTextBlock.Text = emp.Title;
            ShiftNoteTextBlock.Text = string.Join(Environment.NewLine, notes);
            var isDialogShown = (WPFElvoNixSetup.GetInstance().isShowConfirmDialog || NDBManager.GetInstance().DataManager.ShowNotesOnPunchInPunchOut)
                && isEmpHaveShiftNote;
            if (!isDialogShown)
            {
                PunchIn();
            }
        }

        private void PunchIn()
        {
            string msg;
            var success = CallServer(() => RIBHttpHelper.GetInstance().punchIn(employee.PrimaryKey), m => OpenGenericDialogBox(m), out msg);
            OnPunchInConfirmed(this, success, msg, employee);
        }

        /// <summary>
        /// Runs one punch or break call. A refusal is shown through showMessage; no reply at all
        /// has been shown by the HTTP layer already. Either way the result is false.
        /// </summary>
        internal static bool CallServer(Func<JsonAlertEmployee> call, Action<string> showMessage, out string msg)
        {
            try
            {
                msg = string.Empty;
                if (call() != null)
                {
                    return true;
                }
                msg = "No reply from the server.";
            }
            catch (Exception ex)
            {
                logger.Debug(ex, "Punch refused");
                msg = ex.Message;
                showMessage(msg);
            }
            return false;
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            PunchIn();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Owner.Opacity = 1;
            Close();
        }
    }
}
