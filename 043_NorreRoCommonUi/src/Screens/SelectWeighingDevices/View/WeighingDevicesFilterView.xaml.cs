/*
 * WPF code-behind for a user control whose constructor loads its XAML layout.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.View;

public partial class WeighingDevicesFilterView : UserControl
{
    public WeighingDevicesFilterView()
    {
        InitializeComponent();
    }
}
