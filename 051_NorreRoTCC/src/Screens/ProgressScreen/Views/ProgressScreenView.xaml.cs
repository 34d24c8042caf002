/*
 * Code-behind for the progress screen's view; the constructor only loads the layout defined in the
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using PRIRONOR.Certificates.Shared;

namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for ProgressScreenView.xaml
	/// </summary>
	public partial class ProgressScreenView {
		public ProgressScreenView() {
			InitializeComponent();
		}
	}
}
