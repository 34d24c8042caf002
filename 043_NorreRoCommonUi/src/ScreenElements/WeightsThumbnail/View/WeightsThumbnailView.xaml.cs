using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.WeightsThumbnail.View
{
    /// <summary>
    /// Interaction logic for WeightsThumbnailView.xaml
    /// </summary>
    public partial class WeightsThumbnailView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WeightsThumbnailView()
        {
            // Loads WeightsThumbnailView.xaml into this control; without it, none of the declared
            // layout appears.
            InitializeComponent();
        }
    }
}
