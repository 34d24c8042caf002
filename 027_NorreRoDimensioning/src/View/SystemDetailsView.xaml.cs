/*
 * The constructor does nothing except load the components declared in the paired XAML.
 */
namespace NorreRo.Dimensioning.View
{
    public partial class SystemDetailsView
    {
        public SystemDetailsView()
        {
            InitializeComponent();
        }
    }
}
