/*
 * Code-behind for a WPF user control whose constructor only loads the layout from its paired XAML
 * markup.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.Views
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
