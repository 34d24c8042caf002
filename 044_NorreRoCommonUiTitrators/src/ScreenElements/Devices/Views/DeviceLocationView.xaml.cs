/*
 * Code-behind for a WPF user control; building one just loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.Views
{
	/// <summary>
	/// Interaktionslogik für DeviceLocationView.xaml
	/// </summary>
	public partial class DeviceLocationView : UserControl
	{
		public DeviceLocationView()
		{
			this.InitializeComponent();
		}
	}
}
