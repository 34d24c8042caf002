/*
 * Code-behind for the repeatability test view. It shows the `TestLoad80Percent` info message
 * through the view model while the applied-weight box has focus, and removes it again when that
 * box loses focus.
 */
using NorreRo.Core.Common;
using System.Windows;
using System.Windows.Controls;
using NorreRo.FLV.ViewModels.Tests;

namespace NorreRo.FLV.Views.Tests
{
	public partial class RepeatabilityTestView : ContextedRequiredFocusControl
	{
		public RepeatabilityTestView()
		{
			InitializeComponent();
		}

		private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
		{
			var currentTextBox = sender as RoundingDoubleUpDown;
			var viewModel = DataContext as RepeatabilityTestViewModel;

			// The info is added only when the focused control is the applied-weight box and the
			// view model is present.
			if (viewModel == null || currentTextBox == null || currentTextBox != txtWeightApplied)
				return;

			viewModel.AddInfo("TestLoad80Percent");
		}

		private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
		{
			var currentTextBox = sender as RoundingDoubleUpDown;
			var viewModel = DataContext as RepeatabilityTestViewModel;

			if (viewModel == null)
				return;

			if (currentTextBox != null && currentTextBox == txtWeightApplied)
				viewModel.RemoveMessage("TestLoad80Percent");

			// Messages are refreshed after any control loses focus, not only the applied-weight
			// box.
			viewModel.RefreshMessages();
		}
	}
}
