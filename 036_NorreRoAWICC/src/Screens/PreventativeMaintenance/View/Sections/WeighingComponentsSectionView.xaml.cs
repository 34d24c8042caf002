/*
 * Code-behind whose only task is loading this section's layout from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for WeighingComponentsSectionView.xaml
    /// </summary>
    public partial class WeighingComponentsSectionView 
    {
        public WeighingComponentsSectionView()
        {
            // Generated from the XAML; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
