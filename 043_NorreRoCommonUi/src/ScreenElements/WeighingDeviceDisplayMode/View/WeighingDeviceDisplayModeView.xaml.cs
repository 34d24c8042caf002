/*
 * WPF user control whose code-behind only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode.View
{
    /// <summary>
    /// Логика взаимодействия для WeighingDeviceDisplayModeView.xaml
    /// </summary>
    public partial class WeighingDeviceDisplayModeView : UserControl
    {
        public WeighingDeviceDisplayModeView()
        {
            // Without this call the control would show nothing, since no other code here builds
            // its visual tree.
            InitializeComponent();
        }
    }
}
