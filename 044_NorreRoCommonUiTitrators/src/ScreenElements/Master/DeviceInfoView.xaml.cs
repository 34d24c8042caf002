/*
 * Code-behind for a WPF user control, a separate type from the same-named control in
 * Devices.Views; construction only loads its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Master
{
	/// <summary>
	/// Interaktionslogik für DeviceInfoView.xaml
	/// </summary>
	public partial class DeviceInfoView : UserControl
	{
		public DeviceInfoView()
		{
			this.InitializeComponent();
		}
	}
}
