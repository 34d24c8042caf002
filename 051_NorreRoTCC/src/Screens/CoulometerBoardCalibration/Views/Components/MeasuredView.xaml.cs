/*
 * WPF control code-behind; its constructor builds the visual tree from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.Views.Components
{
	public partial class MeasuredView : UserControl
	{
		public MeasuredView()
		{
			this.InitializeComponent();
		}
	}
}
