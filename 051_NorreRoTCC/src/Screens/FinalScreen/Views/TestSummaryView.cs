/*
 * WPF user control code-behind that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.TCC.Screens.FinalScreen.Views
{
    public partial class TestSummaryView : UserControl
    {
        public TestSummaryView()
        {
            InitializeComponent();
        }
    }
}
