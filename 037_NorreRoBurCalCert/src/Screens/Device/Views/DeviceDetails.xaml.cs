/*
 * Code-behind whose constructor only builds the view declared in its XAML markup.
 */
namespace NorreRo.BurCalCert.Screens.Device.Views
{
	public partial class DeviceDetailsView
	{
		public DeviceDetailsView() => InitializeComponent();
	}
}
