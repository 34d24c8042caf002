/*
 * Code-behind for a WPF user control; its layout lives entirely in the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View.AllWeightSets
{
    /// <summary>
    /// Interaction logic for AllWeightSetFilterView.xaml
    /// </summary>
    public partial class AllWeightSetFilterView : UserControl
    {
        public AllWeightSetFilterView()
        {
            // Builds the control tree from the XAML.
            InitializeComponent();
        }
    }
}
