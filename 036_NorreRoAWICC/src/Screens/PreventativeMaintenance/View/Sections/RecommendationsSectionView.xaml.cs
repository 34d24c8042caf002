/*
 * Code-behind whose only job is loading this section's layout from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for RecommendationsSectionView.xaml
    /// </summary>
    public partial class RecommendationsSectionView 
    {
        public RecommendationsSectionView()
        {
            // Generated from the markup; it creates the child elements this view shows.
            InitializeComponent();
        }
    }
}
