using System.Windows;
using DPUruNet;
using NLog;
using WPFElvoNix.JSONModel;
using WPFElvoNix.RaldeLor;

namespace WPFElvoNix
{
    /// <summary>
    /// Takes prints from the reader one after another and hands the employee of each matching
    /// print to MainWindow. A scan is ignored on the login page and while a dialog is open.
    /// </summary>
    public class BiometricsScanningThread
    {
        public delegate void ScannerEventHandler(object sender, JsonAlertEmployee emp);
        public delegate void OpenGenericDialogBoxHandler(string msg);

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The placeholder employee RIBFingerPrintCache returns when several employees match.
        /// </summary>
        private const long ConflictingEmployeePk = -99999999L;

        private volatile bool isRunning;
        private Reader reader;

        public event ScannerEventHandler OnScannerEvent;
        public event OpenGenericDialogBoxHandler OpenGenericDialogBox;

        public bool IsRunning
        {
            get { return isRunning; }
            set { isRunning = value; }
        }

        public void InitializeDevices()
        {
            var readers = Reader.GetReaders();
            reader = readers.Count > 0 ? readers[0] : null;
            if (reader == null || reader.Open() != Constants.ResultCode.DP_SUCCESS)
            {
                logger.Error("NO FINGERPRINT READER COULD BE OPENED!");
                reader = null;
                return;
            }
            // Set here rather than in Run, so a second start before Run begins sees it running.
            IsRunning = true;
        }

        public void Run()
        {
            while (IsRunning)
            {
                var capture = reader.Capture(-1);
                if (!IsRunning || capture.ResultCode != Constants.ResultCode.DP_SUCCESS || IsScanIgnored())
                {
                    continue;
                }
                var features = FeatureExtraction.CreateFmdFromFid(capture.Data);
                if (features.ResultCode != Constants.ResultCode.DP_SUCCESS)
                {
                    continue;
                }
                var emp = NDBManager.GetInstance().FingerPrintCache.GetEmployeeForFeatureSet(features.Data);
                if (emp == null)
                {
                    if (OpenGenericDialogBox != null)
                    {
                        OpenGenericDialogBox("Fingerprint not recognized. Please try again.");
                    }
                }
                else if (emp.PrimaryKey != ConflictingEmployeePk && OnScannerEvent != null)
                {
                    OnScannerEvent(this, emp);
                }
            }
        }

        public void Stop()
        {
            IsRunning = false;
            if (reader != null)
            {
                reader.CancelCapture();
            }
        }

        private static bool IsScanIgnored()
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                return mainWindow == null || mainWindow.isOnLoginPage() || mainWindow.IsAnyOtherWindowOpen();
            });
        }
    }
}
