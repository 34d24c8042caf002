/*
 * Code-behind for a WPF user control whose layout comes from XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.View
{
    /// <summary>
    /// Interaction logic for AuditabilityDialogView.xaml
    /// </summary>
    public partial class AuditabilityDialogView : UserControl
    {
        public AuditabilityDialogView()
        {
            // Creates the elements declared in XAML; named fields are set here.
            InitializeComponent();
        }
    }
}
