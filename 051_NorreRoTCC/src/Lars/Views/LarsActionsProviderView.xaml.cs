/*
 * WPF user control code-behind; its constructor only loads the XAML markup through
 * InitializeComponent and adds no logic.
 */
using System.Windows.Controls;

namespace NorreRo.TCC.Lars.Views
{
    /// <summary>
    /// Interaction logic for LarsActionsProviderView.xaml
    /// </summary>
    public partial class LarsActionsProviderView : UserControl
    {
        public LarsActionsProviderView()
        {
            InitializeComponent();
        }
    }
}
