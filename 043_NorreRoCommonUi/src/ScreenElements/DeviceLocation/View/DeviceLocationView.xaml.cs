/*
 * WPF user control code-behind with no logic of its own.
 */
namespace NorreRo.CommonUi.ScreenElements.DeviceLocation.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DeviceLocationView.xaml
    /// </summary>
    public partial class DeviceLocationView : UserControl
    {
        public DeviceLocationView()
        {
            // Loads the elements declared in the matching XAML markup.
            this.InitializeComponent();
        }
    }
}
