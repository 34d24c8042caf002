/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace NorreRo.EP.MethodSelection.View
{
    public partial class MethodSelectionView : UserControl
    {
        public MethodSelectionView()
        {
            InitializeComponent();
        }
    }
}
