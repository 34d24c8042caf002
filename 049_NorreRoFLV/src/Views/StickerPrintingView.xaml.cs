using System.Windows;
using System.Windows.Input;
using NorreRo.Core.Common;
using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for StickerPrintingView.xaml
	/// </summary>
	public partial class StickerPrintingView
	{
		/// <summary>
		/// Only loads the XAML; the empty focus handlers stay so any markup references to them
		/// still compile.
		/// </summary>
		public StickerPrintingView()
		{
			this.InitializeComponent();
		}

		private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Description remains until another field on this screen receives focus.
		/// </summary>
		private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
		{
			// Not in use, we leave description until another field gets focus
		}

		private void UIElement_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
		}
	}
}
