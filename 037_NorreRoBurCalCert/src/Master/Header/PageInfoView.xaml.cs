/*
 * WPF user control whose constructor only builds its XAML-defined content via InitializeComponent.
 */
using System.Windows.Controls;

namespace NorreRo.BurCalCert.Master.Header
{
    public partial class PageInfoView : UserControl
    {
        public PageInfoView()
        {
            InitializeComponent();
        }
    }
}
