/*
 * The constructor only loads the components declared in the paired XAML.
 */
namespace NorreRo.Dimensioning.View.Tests
{
    public partial class StaticDimensionalAccuracyView
    {
        public StaticDimensionalAccuracyView()
        {
            InitializeComponent();
        }
    }
}
