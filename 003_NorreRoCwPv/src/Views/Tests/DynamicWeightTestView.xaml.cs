/*
 * Code-behind whose constructor loads the dynamic weight test view's XAML layout.
 */
using System.Windows.Controls;

namespace NorreRo.CwPv.Views.Tests
{
    public partial class DynamicWeightTestView
    {
        public DynamicWeightTestView()
        {
            InitializeComponent();
        }
    }
}
