/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
namespace NorreRo.BurCalCert.Screens.Import {
    
    
    /// <summary>
    /// ImportScreenView
    /// </summary>
    public partial class ImportScreenView : System.Windows.Controls.UserControl {
        
        public ImportScreenView() {
            // Without this call, the control shows nothing from its XAML markup.
            InitializeComponent();
        }
    }
}
