/*
 * Loads the results view's XAML on construction and handles lost keyboard focus by reading the
 * view's current data context.
 */
using NorreRo.Core.Common;
using NorreRo.FLV.ViewModels;

namespace NorreRo.FLV.Views
{
	/// <summary>
	/// Interaction logic for ResultsContentView.xaml
	/// </summary>
	public partial class ResultsContentView
	{

		public ResultsContentView()
		{
			this.InitializeComponent();
		}

		private void UIElement_OnLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
		{
			var viewModel = DataContext;
		}

	}
}
