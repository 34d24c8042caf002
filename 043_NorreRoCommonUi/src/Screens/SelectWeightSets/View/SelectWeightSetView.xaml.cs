/*
 * Code-behind for the WPF user control whose XAML defines the whole view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View
{
    /// <summary>
    /// Interaction logic for SelectWeightSetView.xaml
    /// </summary>
    public partial class SelectWeightSetView : UserControl
    {
        public SelectWeightSetView()
        {
            // Must precede any use of XAML-declared elements.
            InitializeComponent();
        }
    }
}
