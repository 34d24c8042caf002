/*
 * Code-behind whose sole work is loading this section's layout from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for ServiceRecommendationSectionView.xaml
    /// </summary>
    public partial class ServiceRecommendationSectionView 
    {
        public ServiceRecommendationSectionView()
        {
            // Generated from the XAML; it builds the elements declared in markup.
            InitializeComponent();
        }
    }
}
