/*
 * Code-behind for a WPF user control; its constructor does nothing beyond loading the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.Views
{
	/// <summary>
	/// Interaktionslogik für DevicesInfoView.xaml
	/// </summary>
	public partial class DevicesInfoView : UserControl
	{
		public DevicesInfoView()
		{
			this.InitializeComponent();
		}
	}
}
