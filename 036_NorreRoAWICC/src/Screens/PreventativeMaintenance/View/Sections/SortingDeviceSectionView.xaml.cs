/*
 * Code-behind that just loads this section's layout from XAML markup.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for SortingDeviceSectionView.xaml
    /// </summary>
    public partial class SortingDeviceSectionView 
    {
        public SortingDeviceSectionView()
        {
            // Generated from the XAML; skipping it leaves no visible content.
            InitializeComponent();
        }
    }
}
