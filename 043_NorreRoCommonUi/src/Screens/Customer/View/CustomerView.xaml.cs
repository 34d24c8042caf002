/*
 * WPF user control code-behind; it adds nothing beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using NorreRo.Controls;

namespace NorreRo.CommonUi.Screens.Customer.View
{
    /// <summary>
    /// Interaction logic for CustomerView.xaml
    /// </summary>
    public partial class CustomerView : UserControl
    {
        public CustomerView()
        {
            // Named XAML elements exist only after this runs.
            InitializeComponent();
        }
    }
}
