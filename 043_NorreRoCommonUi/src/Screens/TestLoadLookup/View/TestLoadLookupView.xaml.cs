/*
 * Code-behind for a WPF user control, with no logic beyond building its markup.
 */
namespace NorreRo.CommonUi.Screens.TestLoadLookup.View
{
    using System.Windows.Controls;

    public partial class TestLoadLookupView : UserControl
    {
        public TestLoadLookupView()
        {
            // Loads the XAML-defined content; without it the control shows nothing.
            this.InitializeComponent();
        }
    }
}
