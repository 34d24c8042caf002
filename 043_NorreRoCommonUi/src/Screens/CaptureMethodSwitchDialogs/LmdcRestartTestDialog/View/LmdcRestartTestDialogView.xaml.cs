/*
 * Code-behind for a WPF user control whose content is declared in XAML.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcRestartTestDialog.View {
    public partial class LmdcRestartTestDialogView : UserControl {
        public LmdcRestartTestDialogView() {
            // Without this call the control renders empty.
            InitializeComponent();
        }
    }
}
