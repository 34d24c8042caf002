/*
 * Code-behind for a measurement box control that exposes a Header string as a dependency property,
 * so a parent screen's XAML can set or bind its caption.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.Views.Components
{
    /// <summary>
    /// Interaction logic for BuretteScreenMeasurementBox.xaml
    /// </summary>
    public partial class BuretteScreenMeasurementBox : UserControl
    {
        /// <summary>
        /// Registered without metadata, so Header defaults to null and changes trigger no callback.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header",
                typeof(string),
                typeof(BuretteScreenMeasurementBox));

        [Bindable(true)]
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public BuretteScreenMeasurementBox()
        {
            InitializeComponent();
        }
    }
}
