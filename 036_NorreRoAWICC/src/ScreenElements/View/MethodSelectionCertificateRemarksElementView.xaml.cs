using System.Windows.Controls;
using System.Windows.Markup;

namespace NorreRo.AWICC.ScreenElements.View
{
	/// <summary>
	/// Interaction logic for MethodSelectionCertificateRemarksElementView.xaml
	/// 020221 Use 3 reason list boxes
	/// </summary>
	public partial class MethodSelectionCertificateRemarksElementView : UserControl, IComponentConnector
	{
		public MethodSelectionCertificateRemarksElementView()
		{
			// Builds the three reason list boxes, stacked eccentricity, reproducibility, then
			// static calibration.
			InitializeComponent();
		}
	}
}
