/*
 * Code-behind for the result box control; its layout and content come entirely from the XAML
 * loaded by the constructor.
 */
using System.Windows.Controls;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.Views.Components
{
    /// <summary>
    /// Interaction logic for BuretteScreenResultBox.xaml
    /// </summary>
    public partial class BuretteScreenResultBox : UserControl
    {
        public BuretteScreenResultBox()
        {
            InitializeComponent();
        }
    }
}
