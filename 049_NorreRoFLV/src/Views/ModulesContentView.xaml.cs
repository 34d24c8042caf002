using NorreRo.Core.Common;
using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for ModulesContentView.xaml
	/// </summary>
	public partial class ModulesContentView
	{
		/// <summary>
		/// Only loads the XAML; the empty handlers stay so any markup references to them still
		/// compile.
		/// </summary>
		public ModulesContentView()
		{
			this.InitializeComponent();
		 }

		private void UIElement_OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Leaving a field does not clear its description; the next focused field replaces it.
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
