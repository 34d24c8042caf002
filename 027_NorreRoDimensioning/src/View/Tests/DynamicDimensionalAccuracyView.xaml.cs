/*
 * The constructor only loads the components declared in the matching XAML.
 */
namespace NorreRo.Dimensioning.View.Tests
{
    public partial class DynamicDimensionalAccuracyView
    {
        public DynamicDimensionalAccuracyView()
        {
            InitializeComponent();
        }
    }
}
