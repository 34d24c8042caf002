/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML-defined
 * layout through InitializeComponent.
 */
using NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel;
using PRIRONOR.WPF.MVVM;
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.View
{
    public partial class ArticleCalibrationView : UserControl
    {
        public ArticleCalibrationView()
        {
            InitializeComponent();
        }
    }
}
