/*
 * Code-behind exposing a test collection and an actions provider as dependency properties, both
 * null by default, so XAML can bind them; the constructor only loads the markup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;

namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for TestsByModelView.xaml
	/// </summary>
	public partial class TestsByModelView {
		/// <summary>
		/// The property system stores any value here, but the Tests getter casts, so only null or
		/// an IReadOnlyCollection of ITestViewModel reads back.
		/// </summary>
		public static readonly DependencyProperty TestsProperty =
			DependencyProperty.Register(
				nameof(Tests),
				typeof(object),
				typeof(TestsByModelView)
			);

		public static readonly DependencyProperty ActionsProviderProperty =
			DependencyProperty.Register(
				nameof(ActionsProvider),
				typeof(TestActionsProvider),
				typeof(TestsByModelView)
			);

		public IReadOnlyCollection<ITestViewModel> Tests {
			get {
				return (IReadOnlyCollection<ITestViewModel>)GetValue(TestsProperty);
			}
			set {
				SetValue(TestsProperty, value);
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

		public TestsByModelView() {
			InitializeComponent();
		}
	}
}
