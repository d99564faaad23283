using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LoadingControl.Control
{
	/// <summary>
	/// Interaction logic for Block.xaml
	/// </summary>
	public partial class Block : UserControl
	{
		/// <summary>
		/// One 6x12 rounded grey bar. LoadingAnimation places 18 of these.
		/// </summary>
		public Block()
		{
			this.InitializeComponent();
		}
	}
}
