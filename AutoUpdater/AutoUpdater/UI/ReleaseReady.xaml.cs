using System.Windows;
using System.Windows.Controls;

namespace AutoUpdater.UI
{
    /// <summary>
    /// Interaction logic for ReleaseReady.xaml
    /// </summary>
    public partial class ReleaseReady : UserControl
    {
        /// <summary>
        /// All content comes from the XAML. The constructor sets no state.
        /// </summary>
        public ReleaseReady()
        {
            InitializeComponent();
        }
    }
}
