/*
 * Code-behind that only loads this section's layout from its XAML markup.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for ProductHandlingSectionView.xaml
    /// </summary>
    public partial class ProductHandlingSectionView 
    {
        public ProductHandlingSectionView()
        {
            // Generated from the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
