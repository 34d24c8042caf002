/*
 * Code-behind that gives this view two bindable inputs, the actions data and the actions provider,
 * which a parent sets through XAML; the constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.TCC.Screens.ProgressScreen.Models;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;

namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for TestActionsView.xaml
	/// </summary>
	public partial class TestActionsView {
		/// <summary>
		/// Registered with no metadata, so its default is null until it is set or bound.
		/// </summary>
		public static readonly DependencyProperty ActionsDataProperty =
			DependencyProperty.Register(
				nameof(ActionsData),
				typeof(TestActionsData),
				typeof(TestActionsView)
			);

		public static readonly DependencyProperty ActionsProviderProperty =
			DependencyProperty.Register(
				nameof(ActionsProvider),
				typeof(TestActionsProvider),
				typeof(TestActionsView)
			);

		/// <summary>
		/// Bindings call SetValue directly and skip this wrapper, so the wrapper must hold no
		/// logic.
		/// </summary>
		public TestActionsData ActionsData {
			get {
				return (TestActionsData)GetValue(ActionsDataProperty);
			}
			set {
				SetValue(ActionsDataProperty, value);
			}
		}

		public TestActionsProvider ActionsProvider {
			get {
				return (TestActionsProvider)GetValue(ActionsProviderProperty);
			}
			set {
				SetValue(ActionsProviderProperty, value);
			}
		}

		public TestActionsView() {
			InitializeComponent();
		}
	}
}
