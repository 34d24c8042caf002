using System.Windows;
using System.Windows.Controls;

namespace NorreRo.EP.Screens.Device.View
{
    /// <summary>
    /// Interaction logic for DeviceView.xaml
    /// </summary>
    public partial class DeviceView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in DeviceView.xaml; the view holds no logic of its own.
        /// </summary>
        public DeviceView()
        {
            this.InitializeComponent();
        }
    }
}
