/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace NorreRo.XrPv.Views.Tests
{
    /// <summary>
    /// Interaction logic for ProductSpecificationTestView.xaml
    /// </summary>
    public partial class ProductSpecificationTestView : UserControl
    {
        public ProductSpecificationTestView()
        {
            InitializeComponent();
        }
    }
}
