using System.Windows;
using System.Windows.Controls;

namespace NorreRo.EP.Master.View
{
    /// <summary>
    /// Interaction logic for EpHeaderView.xaml
    /// </summary>
    public partial class EpHeaderView : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in EpHeaderView.xaml.
        /// </summary>
        public EpHeaderView()
        {
            InitializeComponent();
        }
    }
}
