/*
 * WPF user control code-behind that adds no logic beyond building its XAML-declared tree.
 */
using NorreRo.Common.Domain;
using System.Windows.Controls;

namespace NorreRo.TCC.Master.Views {
    public partial class PageInfoView : UserControl {
        public PageInfoView() {
            InitializeComponent();
        }
    }
}
