using System.Windows.Controls;

namespace NorreRo.CommonUi.Header.View
{
    /// <summary>
    /// Interaction logic for CommonHeaderView.xaml
    /// </summary>
    public partial class CommonHeaderView : UserControl
    {
        public CommonHeaderView()
        {
            // Loads the markup layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
