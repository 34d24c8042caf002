/*
 * WPF user control code-behind that only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace NorreRo.TCC.Screens.BuretteDriveCalibration.Views
{
    public partial class BuretteDriveScreenView : UserControl
    {
        public BuretteDriveScreenView()
        {
            // Creates the child elements from the markup; they don't exist before this call.
            InitializeComponent();
        }
    }
}
