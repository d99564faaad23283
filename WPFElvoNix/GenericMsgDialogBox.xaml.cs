using System.Windows;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for GenericMsgDialogBox.xaml
    /// </summary>
    public partial class GenericMsgDialogBox : Window
    {
        public GenericMsgDialogBox()
        {
            InitializeComponent();
        }

        public void initializeDialog(string msg)
        {
            MsgTxtBox.Text = msg;
        }

        /// <summary>
        /// Hidden, not closed: MainWindow shows the same dialog again.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }
    }
}
