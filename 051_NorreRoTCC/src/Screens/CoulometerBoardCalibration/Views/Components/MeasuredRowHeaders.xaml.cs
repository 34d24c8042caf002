/*
 * WPF control code-behind whose constructor just loads the layout from its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.Views.Components
{
	public partial class MeasuredRowHeaders : UserControl
	{
		public MeasuredRowHeaders()
		{
			this.InitializeComponent();
		}
	}
}
