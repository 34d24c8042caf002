/*
 * Constructor builds this WPF user control from its XAML markup.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.View;

public partial class WeighingDevicesView : UserControl
{
    public WeighingDevicesView()
    {
        InitializeComponent();
    }
}
