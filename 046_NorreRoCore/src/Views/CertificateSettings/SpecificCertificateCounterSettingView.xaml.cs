/*
 * Code-behind for a WPF user control: the constructor only calls InitializeComponent, which builds
 * the content declared in XAML.
 */
using System.Windows.Controls;

namespace NorreRo.Core.Views.CertificateSettings
{
	/// <summary>
	/// Interaction logic for SpecificCertificateCounterSettingView.xaml
	/// </summary>
	public partial class SpecificCertificateCounterSettingView : UserControl
	{
		public SpecificCertificateCounterSettingView()
		{
			this.InitializeComponent();
		}
	}
}
