using System.Windows.Controls;

namespace NorreRo.TCC.Screens.TestInformation.Views;

/// <summary>
/// Logique d'interaction pour SensorsView.xaml
/// </summary>
public partial class SensorsView : UserControl
{
    public SensorsView()
    {
        // Loads SensorsView.xaml; it must run before anything declared in that markup is used.
        InitializeComponent();
    }
}
