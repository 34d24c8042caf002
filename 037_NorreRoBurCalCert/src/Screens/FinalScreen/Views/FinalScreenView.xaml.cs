/*
 * WPF user control code-behind whose constructor only loads its XAML-defined layout.
 */
namespace NorreRo.BurCalCert.Screens.FinalScreen.Views;

using System.Windows.Controls;

public partial class FinalScreenView : UserControl
{
    public FinalScreenView()
    {
        InitializeComponent();
    }
}
