using System.Windows;
using System.Windows.Controls;

namespace LoadingControl.Control
{
    public partial class Block : UserControl
    {
        /// <summary>
        /// Provides instantiation and binding for the
        /// Block control 
        /// </summary>
        public Block()
        {
            // All content comes from the XAML. The control holds no state.
            InitializeComponent();
        }
    }
}
