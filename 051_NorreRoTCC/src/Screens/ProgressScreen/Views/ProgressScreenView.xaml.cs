using System.Windows;
using System.Windows.Controls;
using NorreRo.TCC.Screens.TestInfoScreen;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM.Mediator;

namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for ProgressScreenView.xaml
	/// </summary>
	public partial class ProgressScreenView {
		/// <summary>
		/// Builds the element tree from ProgressScreenView.xaml; nothing declared there exists
		/// before this call.
		/// </summary>
		public ProgressScreenView() {
			InitializeComponent();
		}
	}
}
