using System.Windows.Controls;

namespace NorreRo.PSCR.Views.Customer
{
    /// <summary>
    /// Interaction logic for SystemDefinition_GPRO500_View.xaml
    /// </summary>
    public partial class SystemDefinition_GPRO500_View : UserControl
    {
        /// <summary>
        /// Loads the XAML; the Border field b is null until this returns.
        /// </summary>
        public SystemDefinition_GPRO500_View() => InitializeComponent();
    }
}
