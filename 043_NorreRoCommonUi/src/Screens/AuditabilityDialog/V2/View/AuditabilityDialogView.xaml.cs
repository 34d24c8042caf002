/*
 * Code-behind for a WPF user control whose content is defined by XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.V2.View
{
    /// <summary>
    /// Interaction logic for AuditabilityDialogView.xaml
    /// </summary>
    public partial class AuditabilityDialogView : UserControl
    {
        public AuditabilityDialogView()
        {
            // Builds the XAML-declared element tree and assigns any named elements.
            InitializeComponent();
        }
    }
}
