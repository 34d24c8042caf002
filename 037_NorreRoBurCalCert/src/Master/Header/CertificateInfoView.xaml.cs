/*
 * Code-behind for a WPF user control whose layout and bindings are defined in
 * CertificateInfoView.xaml.
 */
using System.Windows.Controls;

namespace NorreRo.BurCalCert.Master.Header
{
    /// <summary>
    /// Interaction logic for CertificateInfoView.xaml
    /// </summary>
    public partial class CertificateInfoView : UserControl
    {
        public CertificateInfoView()
        {
            InitializeComponent();
        }
    }
}
