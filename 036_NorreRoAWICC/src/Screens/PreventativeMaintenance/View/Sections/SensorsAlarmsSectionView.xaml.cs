/*
 * Code-behind that only loads this section's visual tree from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for SensorsAlarmsSectionView.xaml
    /// </summary>
    public partial class SensorsAlarmsSectionView 
    {
        public SensorsAlarmsSectionView()
        {
            // Generated from the markup; without it no child elements exist.
            InitializeComponent();
        }
    }
}
