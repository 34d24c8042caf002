/*
 * Code-behind whose constructor only builds the screen view from its XAML markup.
 */
namespace NorreRo.BurCalCert.Screens.Device.Views
{
	public partial class DeviceScreenView
	{
		public DeviceScreenView() => InitializeComponent();
	}
}
