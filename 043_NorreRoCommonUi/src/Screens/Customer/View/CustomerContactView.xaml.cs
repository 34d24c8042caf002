/*
 * Code-behind for a WPF user control; the constructor's single call builds the layout declared in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;


namespace NorreRo.CommonUi.Screens.Customer.View
{
    /// <summary>
    /// Interaction logic for CustomerContactView.xaml
    /// </summary>
    public partial class CustomerContactView : UserControl
    {
        public CustomerContactView()
        {
            InitializeComponent();
        }
    }
}
