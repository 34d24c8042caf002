/*
 * Code-behind for a WPF user control; its layout and bindings come from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.TCC.Screens.FinalScreen.Views
{
    /// <summary>
    /// Interaction logic for DeviceTestSummaryView.xaml
    /// </summary>
    public partial class DeviceTestSummaryView : UserControl
    {
        public DeviceTestSummaryView()
        {
            // Builds the XAML content; omitting it leaves the control empty.
            InitializeComponent();
        }
    }
}
