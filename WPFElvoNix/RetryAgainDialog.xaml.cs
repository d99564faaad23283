/*
 * Window shown when the server cannot be reached. Pressing Retry hides it, shows the dashboard's
 * please-wait overlay and polls the server in the background. The dialog reappears if every
 * attempt fails; otherwise the overlay is hidden.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using WPFElvoNix.Helpers;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for RetryAgainDialog.xaml
    /// </summary>
    public partial class RetryAgainDialog : Window
    {
        private BackgroundWorker bgWorker = new BackgroundWorker();
        /// <summary>
        /// True from a Retry click until a server check succeeds; read in the completion handler to
        /// choose between showing the dialog again and hiding the overlay.
        /// </summary>
        private bool isRetrying;

        public RetryAgainDialog()
        {
            InitializeComponent();
            DataContext = this;
            bgWorker.DoWork += bgWorker_DoWork;
            bgWorker.RunWorkerCompleted += bgWorkerOnRunWorkerCompleted;
        }

        public void initializeDialog(string msg)
        {
            MsgTxtBox.Text = msg;
        }

        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.dashboard.PleaseWaitDialog.Visibility = Visibility.Visible;
            Hide();
            isRetrying = true;
            // RunWorkerAsync throws on a busy worker, so a click during a running retry starts
            // nothing new.
            if (!bgWorker.IsBusy)
            {
                bgWorker.RunWorkerAsync();
            }
        }

        private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var helper = HTTPHelper.getInstance();
            // Three checks, each followed by a 10-second sleep on failure, so a fully failed retry
            // takes about 30 seconds plus request time.
            for (int i = 0; i < 3; i++)
            {
                if (helper.isServerOnline(helper.BaseUrl))
                {
                    isRetrying = false;
                    return;
                }

                Thread.Sleep(10000);
            }
        }

        private void bgWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Button.Content = "Retry";
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Console.WriteLine("isRetrying ====> " + isRetrying);
                // Still true means all three checks failed.
                if (isRetrying)
                {
                    Show();
                }
                else
                {
                    MainWindow.dashboard.PleaseWaitDialog.Visibility = Visibility.Collapsed;
                }
            }));
        }
    }
}
