/*
 * Code-behind whose constructor loads the linearity test view's XAML layout.
 */
using System.Windows.Controls;

namespace NorreRo.CwPv.Views.Tests
{
    public partial class LinearityTestView 
    {
        public LinearityTestView()
        {
            InitializeComponent();
        }

    }
}
