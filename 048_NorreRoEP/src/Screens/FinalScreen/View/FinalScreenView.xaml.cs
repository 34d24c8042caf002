/*
 * Code-behind for the final screen view; it only loads the XAML markup.
 */
using System.Windows.Controls;

namespace NorreRo.EP.Screens.FinalScreen.View
{
    public partial class FinalScreenView
    {
        public FinalScreenView()
        {
            InitializeComponent();
        }
    }
}
