/*
 * Nothing runs at construction beyond loading the view's XAML-defined components.
 */
namespace NorreRo.Dimensioning.View.Tests
{
    public partial class DynamicDimensionalPerformanceView
    {
        public DynamicDimensionalPerformanceView()
        {
            InitializeComponent();
        }
    }
}
