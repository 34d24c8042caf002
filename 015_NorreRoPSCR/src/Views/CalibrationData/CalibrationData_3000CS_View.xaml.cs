/*
 * Code-behind for the 3000CS calibration data user control; it only loads the layout declared in
 * the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.PSCR.ViewModels;
using NorreRo.PSCR.ViewModels.CalibrationData;

namespace NorreRo.PSCR.Views.CalibrationData
{
    /// <summary>
    /// Interaction logic for CalibrationData_3000CS_View.xaml
    /// </summary>
    public partial class CalibrationData_3000CS_View : UserControl
    {
        public CalibrationData_3000CS_View()
        {
            // Builds the controls declared in the XAML, which must happen before they are used.
            InitializeComponent();
        }
    }
}
