/*
 * Code-behind for the burette calibration screen; all of its layout and content come from the
 * XAML.
 */
using System.Windows.Controls;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.Views
{
    /// <summary>
    /// Interaction logic for BuretteScreenView
    /// </summary>
    public partial class BuretteScreenView : UserControl
    {
        public BuretteScreenView()
        {
            InitializeComponent();
        }
    }
}
