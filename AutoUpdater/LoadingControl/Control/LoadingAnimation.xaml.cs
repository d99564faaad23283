using System.Windows;
using System.Windows.Controls;

namespace LoadingControl.Control
{
    public partial class LoadingAnimation : UserControl
    {
        /// <summary>
        /// Provides instantiation and binding for the
        /// LoadingAnimation control 
        /// </summary>
        public LoadingAnimation()
        {
            // All content comes from the XAML. The control holds no state.
            InitializeComponent();
        }
    }
}
