/*
 * Code-behind for a WPF user control; its constructor only builds the XAML-defined layout via
 * InitializeComponent.
 */
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel;
using PRIRONOR.WPF.MVVM;
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.View
{
    public partial class DTLCView : UserControl
    {
        public DTLCView()
        {
            InitializeComponent();
        }
    }
}
