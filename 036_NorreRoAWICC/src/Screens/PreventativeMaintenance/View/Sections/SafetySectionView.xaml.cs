/*
 * Code-behind that just builds this section view from its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.View.Sections
{
    /// <summary>
    /// Interaction logic for SafetySectionView.xaml
    /// </summary>
    public partial class SafetySectionView 
    {
        public SafetySectionView()
        {
            // Generated from the XAML; skipping it leaves the control blank.
            InitializeComponent();
        }
    }
}
