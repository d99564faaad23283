/*
 * Shows an error message, here the full exception text, in the control's text block.
 */
using System.Windows.Controls;

namespace AutoUpdater.UI
{
    /// <summary>
    /// Interaction logic for ErrorPage.xaml
    /// </summary>
    public partial class ErrorPage : UserControl
    {
        public ErrorPage(string errorMsg)
        {
            InitializeComponent();
            ErrorTextBlock.Text = errorMsg;
        }
    }
}
