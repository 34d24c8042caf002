/*
 * Code-behind whose constructor only loads the group view's XAML-declared elements.
 */
namespace NorreRo.BurCalCert.Screens.Device.Views
{
	public partial class DeviceGroupView
	{
		public DeviceGroupView() => InitializeComponent();
	}
}
