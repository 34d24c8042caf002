using System.Windows.Controls;

namespace NorreRo.TCC.Screens.TestInformation.Views;

/// <summary>
/// Logique d'interaction pour TestInformationScreenView.xaml
/// </summary>
public partial class TestInformationScreenView : UserControl
{
    public TestInformationScreenView()
    {
        // Loads TestInformationScreenView.xaml; it must run before anything declared in that
        // markup is used.
        InitializeComponent();
    }
}
