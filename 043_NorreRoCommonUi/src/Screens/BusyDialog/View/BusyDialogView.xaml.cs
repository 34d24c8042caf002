using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.BusyDialog.View
{
    /// <summary>
    /// Interaction logic for BusyDialogView.xaml
    /// </summary>
    public partial class BusyDialogView : UserControl
    {
        public BusyDialogView()
        {
            // InitializeComponent loads the XAML, which holds only an empty Grid.
            InitializeComponent();
        }
    }
}
