/*
 * Code-behind for another WPF user control, adding no behaviour beyond its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.View
{
    /// <summary>
    /// Логика взаимодействия для WeighingDeviceDetailsView.xaml
    /// </summary>
    public partial class WeighingDeviceDetailsView : UserControl
    {
        public WeighingDeviceDetailsView()
        {
            // Must run first in the constructor so that the markup's elements exist before
            // anything uses them.
            InitializeComponent();
        }
    }
}
