/*
 * Code-behind that only builds this section view from its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for SoftwareSectionView.xaml
    /// </summary>
    public partial class SoftwareSectionView 
    {
        public SoftwareSectionView()
        {
            // Generated from the markup; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
