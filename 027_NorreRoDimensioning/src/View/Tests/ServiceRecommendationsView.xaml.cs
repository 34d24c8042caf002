/*
 * Creating the view only loads its XAML-defined components; the constructor adds no other
 * behaviour.
 */
using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.View.Tests
{
    public partial class ServiceRecommendationsView
    {
        public ServiceRecommendationsView()
        {
            InitializeComponent();
        }
    }
}
