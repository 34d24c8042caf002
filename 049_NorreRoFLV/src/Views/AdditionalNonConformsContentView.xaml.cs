using NorreRo.Core.Common;
using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Views
{
    /// <summary>
    /// Interaction logic for AdditionalNonConformsContentView.xaml
    /// </summary>
    public partial class AdditionalNonConformsContentView
	{
		/// <summary>
		/// Code-behind only loads the XAML; the focus handlers below are empty and may be
		/// referenced from markup.
		/// </summary>
		public AdditionalNonConformsContentView()
		{
			this.InitializeComponent();
		}

		private void UIElement_OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Description text stays until another field takes focus.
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
