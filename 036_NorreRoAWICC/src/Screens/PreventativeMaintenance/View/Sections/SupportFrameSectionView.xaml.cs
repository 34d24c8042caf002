/*
 * Code-behind that only builds this section's visual tree from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for SupportFrameSectionView.xaml
    /// </summary>
    public partial class SupportFrameSectionView 
    {
        public SupportFrameSectionView()
        {
            // Generated from the markup; it creates every element the XAML declares.
            InitializeComponent();
        }
    }
}
