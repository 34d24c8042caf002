using System.Windows.Controls;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// The settings screen's certification cases: each case's number and default mark, with add and delete.
    /// </summary>
    public partial class CertificationCaseView : UserControl
    {
        public CertificationCaseView()
        {
            InitializeComponent();
        }
    }
}
