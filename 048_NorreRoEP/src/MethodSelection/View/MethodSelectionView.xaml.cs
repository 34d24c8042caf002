using System.Windows.Controls;

namespace NorreRo.EP.MethodSelection.View
{
    public partial class MethodSelectionView : UserControl
    {
        /// <summary>
        /// The markup declares no content, so this control renders empty.
        /// </summary>
        public MethodSelectionView()
        {
            InitializeComponent();
        }
    }
}
