using NorreRo.Core.Common;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for EccentricityNonTruckContentView.xaml
	/// </summary>
	public partial class EccentricityNonTruckContentView
	{
		/// <summary>
		/// Only loads the XAML; the empty focus handlers remain available for markup that names
		/// them.
		/// </summary>
		public EccentricityNonTruckContentView()
		{
			this.InitializeComponent();
		}

		private void UIElement_OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Description remains until a different field receives focus.
		/// </summary>
		private void UIElement_OnLostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			// Not in use, we leave description until another field gets focus
		}

		private void UIElement_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
		{
		}
	}
}
