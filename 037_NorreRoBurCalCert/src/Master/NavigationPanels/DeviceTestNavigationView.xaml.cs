/*
 * Code-behind for the WPF user control whose XAML presents the device test navigation footer.
 */
using System.Windows.Controls;

namespace NorreRo.BurCalCert.Master.NavigationPanels
{
    /// <summary>
    /// Interaction logic for DeviceTestNavigationView.xaml
    /// </summary>
    public partial class DeviceTestNavigationView : UserControl
    {
        public DeviceTestNavigationView()
        {
            // Builds the visual tree declared in the XAML. Bindings only resolve after this call.
            InitializeComponent();
        }
    }
}
