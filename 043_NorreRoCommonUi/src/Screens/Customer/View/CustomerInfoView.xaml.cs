using System.Windows;
using System.Windows.Controls;
using NorreRo.CommonUi.Screens.Customer.ViewModel;
using NorreRo.Controls.CustomWindow;
using NorreRo.Core.Util.Customer;
using NorreRo.Core.Util.Customer.State;
using NorreRo.Styles;


namespace NorreRo.CommonUi.Screens.Customer.View
{
    public partial class CustomerInfoView : UserControl
    {
        /// <summary>생성자</summary>
        public CustomerInfoView()
        {
            // Loads the layout from the XAML, so any code touching named elements must run after
            // this call.
            InitializeComponent();
        }
    }
}
