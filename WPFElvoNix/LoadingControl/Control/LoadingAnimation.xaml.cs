namespace LoadingControl.Control
{
	/// <summary>
	/// Interaction logic for LoadingAnimation.xaml
	/// </summary>
	public partial class LoadingAnimation
	{
		/// <summary>
		/// The XAML runs a 1.8 s rotation on Loaded, repeating forever.
		/// </summary>
		public LoadingAnimation()
		{
			this.InitializeComponent();
		}
	}
}
