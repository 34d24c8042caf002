/*
 * WPF user control code-behind whose constructor only loads the layout defined in its XAML markup.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace NorreRo.AWICC.ScreenElements.View
{
	/// <summary>
	/// Interaction logic for ArticleCertificateRemarksElementView.xaml
	/// </summary>
	public partial class ArticleCertificateRemarksElementView : UserControl, IComponentConnector
	{
		public ArticleCertificateRemarksElementView()
		{
			// Builds the XAML-defined child elements; without it the control shows nothing.
			InitializeComponent();
		}
	}
}
