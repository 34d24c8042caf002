using NorreRo.Core.Common;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for OtherTestsContentView.xaml
	/// </summary>
	public partial class OtherTestsContentView
	{
		/// <summary>
		/// Only loads the XAML; the empty handlers are kept in case markup attaches them by name.
		/// </summary>
		public OtherTestsContentView()
		{
			this.InitializeComponent();
		}

		private void UIElement_OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Leaving the field keeps its description shown.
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
