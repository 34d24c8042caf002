using System.Windows.Controls;

namespace NorreRo.TCC.Screens.TestInformation.Views;

/// <summary>
/// Logique d'interaction pour CoulometricBoardView.xaml
/// </summary>
public partial class CoulometricBoardView : UserControl
{
    public CoulometricBoardView()
    {
        // Loads CoulometricBoardView.xaml; it must run before anything declared in that markup is
        // used.
        InitializeComponent();
    }
}
