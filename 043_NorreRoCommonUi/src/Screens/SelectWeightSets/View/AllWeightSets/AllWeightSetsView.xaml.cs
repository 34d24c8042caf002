/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.View.AllWeightSets
{
    /// <summary>
    /// Interaction logic for AllWeightSetsView.xaml
    /// </summary>
    public partial class AllWeightSetsView : UserControl
    {
        public AllWeightSetsView()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
