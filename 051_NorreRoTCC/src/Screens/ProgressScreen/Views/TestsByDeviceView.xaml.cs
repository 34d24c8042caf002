/*
 * Code-behind that gives this view two bindable inputs, a collection of test view models and an
 * actions provider, which a parent sets through XAML; the constructor only loads the markup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using PRIRONOR.Certificates.Shared;

namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for TestsByDeviceView.xaml
	/// </summary>
	public partial class TestsByDeviceView {
		/// <summary>
		/// Registered as object, so any value is accepted; only null or an IReadOnlyCollection of
		/// ITestViewModel can be read back through the Tests getter, which casts.
		/// </summary>
		public static readonly DependencyProperty TestsProperty =
			DependencyProperty.Register(
				nameof(Tests),
				typeof(object),
				typeof(TestsByDeviceView)
			);

		public static readonly DependencyProperty ActionsProviderProperty =
			DependencyProperty.Register(
				nameof(ActionsProvider),
				typeof(TestActionsProvider),
				typeof(TestsByDeviceView)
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

		public TestsByDeviceView() {
			InitializeComponent();
		}
	}
}
