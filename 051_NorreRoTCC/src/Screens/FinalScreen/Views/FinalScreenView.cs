/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.TCC.Screens.FinalScreen.Views
{
    /// <summary>
    /// Interaction logic for FinalScreenView.xaml
    /// </summary>
    public partial class FinalScreenView : UserControl
    {
        public FinalScreenView()
        {
            InitializeComponent();
        }
    }
}
