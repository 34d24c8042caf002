/*
 * WPF user control whose content is defined entirely in its paired XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.View
{
    /// <summary>
    /// Логика взаимодействия для WeighingDeviceCapacityView.xaml
    /// </summary>
    public partial class WeighingDeviceCapacityView : UserControl
    {
        public WeighingDeviceCapacityView()
        {
            // Loads that XAML markup and creates the named child elements.
            InitializeComponent();
        }
    }
}
