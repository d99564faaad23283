using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using DPUruNet;
using NLog;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for RegisterFingerPrint.xaml. Enrols the employee's print from
    /// ScansNeeded scans and hands the template to the fingerprint cache, which stores it on the
    /// server.
    /// </summary>
    public partial class RegisterFingerPrint : UserControl
    {
        public delegate void FingerPrintRegisteredHandler(object sender, JsonAlertEmployee emp);

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const int ScansNeeded = 4;

        /// <summary>
        /// Scans taken so far; while above 0 MainWindow does not leave the screen on its own.
        /// </summary>
        public int scanCount;

        private JsonAlertEmployee employee;
        private Thread enrolThread;

        public event FingerPrintRegisteredHandler OnFingerPrintRegistered;

        public RegisterFingerPrint()
        {
            InitializeComponent();
        }

        public void initializeForSelectedUser(JsonUIEmployee uiEmployee)
        {
            employee = uiEmployee.JsonEmployee;
            scanCount = 0;
            NameTextBlock.Text = uiEmployee.Title;
            StatusTextBlock.Text = "Place the finger on the reader (scan 1 of " + ScansNeeded + ").";
            // A thread of an earlier visit sees that it is no longer enrolThread and stops.
            enrolThread = new Thread(Enrol) { IsBackground = true };
            enrolThread.Start();
        }

        /// <summary>
        /// Takes the scans, one capture a second, while this screen is MainWindow's content and this
        /// is the latest visit's thread.
        /// </summary>
        private void Enrol()
        {
            var enrolee = employee;
            var readers = Reader.GetReaders();
            if (readers.Count == 0 || readers[0].Open() != Constants.ResultCode.DP_SUCCESS)
            {
                ShowStatus("No fingerprint reader found.");
                return;
            }
            var scans = new List<Fmd>();
            while (scans.Count < ScansNeeded && Thread.CurrentThread == enrolThread && Dispatcher.Invoke(() => Parent != null))
            {
                var capture = readers[0].Capture(1000);
                if (capture.ResultCode != Constants.ResultCode.DP_SUCCESS)
                {
                    continue;
                }
                var features = FeatureExtraction.CreateFmdFromFid(capture.Data);
                if (features.ResultCode != Constants.ResultCode.DP_SUCCESS)
                {
                    ShowStatus("The scan could not be read. Please try again.");
                    continue;
                }
                scans.Add(features.Data);
                scanCount = scans.Count;
                ShowStatus(scans.Count < ScansNeeded ? "Lift and place the finger again (scan " + (scans.Count + 1) + " of " + ScansNeeded + ")." : "Saving...");
            }
            if (scans.Count < ScansNeeded)
            {
                return;
            }
            var enrolment = Enrollment.CreateEnrollmentFmd(scans);
            if (enrolment.ResultCode != Constants.ResultCode.DP_SUCCESS)
            {
                scanCount = 0;
                ShowStatus("Enrolment failed. Please start again.");
                return;
            }
            var templateBytes = Encoding.UTF8.GetBytes(Fmd.SerializeXml(enrolment.Data));
            enrolee.FingerPrintImageBase64 = Convert.ToBase64String(templateBytes);
            NDBManager.GetInstance().FingerPrintCache.AddTemplateToCache(enrolee, templateBytes);
            NDBManager.GetInstance().Save();
            logger.Debug("FINGERPRINT ENROLLED FOR " + enrolee.Title);
            scanCount = 0;
            Dispatcher.Invoke(() => OnFingerPrintRegistered(this, enrolee));
        }

        private void ShowStatus(string text)
        {
            Dispatcher.Invoke(() => StatusTextBlock.Text = text);
        }
    }
}
