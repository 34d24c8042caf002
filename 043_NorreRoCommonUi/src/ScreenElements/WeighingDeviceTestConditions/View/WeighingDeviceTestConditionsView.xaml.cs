using System.Windows.Controls;

namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions.View
{
    /// <summary>
    /// Interaction logic for WeighingDeviceTestConditionsView.xaml
    /// </summary>
    public partial class WeighingDeviceTestConditionsView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WeighingDeviceTestConditionsView()
        {
            // Applies WeighingDeviceTestConditionsView.xaml; without this call the view renders
            // nothing from its markup.
            InitializeComponent();
        }
    }
}
