/*
 * WPF user control code-behind whose constructor just builds the markup-declared layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.TemperatureInfo.View
{
    /// <summary>
    /// Interaction logic for TemperatureInfoView.xaml
    /// </summary>
    public partial class TemperatureInfoView : UserControl
    {
        public TemperatureInfoView()
        {
            // Omitting this call leaves the control empty.
            InitializeComponent();
        }
    }
}
