/*
 * WPF user control code-behind that only loads its XAML-defined layout.
 */
using NorreRo.Common.Domain;
using System.Windows.Controls;

namespace NorreRo.TCC.Master.Views {
    public partial class CertificateInfoView : UserControl {
        public CertificateInfoView() {
            InitializeComponent();
        }
    }
}
