/*
 * WPF user control code-behind with no logic of its own; its visuals are declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.CommonUi.Screens.Customer.ViewModel;


namespace NorreRo.CommonUi.Screens.Customer.View
{
    public partial class CustomerInfoView : UserControl
    {
        /// <summary>생성자</summary>
        public CustomerInfoView()
        {
            InitializeComponent();
        }
    }
}
