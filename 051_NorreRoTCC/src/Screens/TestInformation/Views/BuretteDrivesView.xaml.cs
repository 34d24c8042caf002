using System.Windows.Controls;

namespace NorreRo.TCC.Screens.TestInformation.Views;

/// <summary>
/// Logique d'interaction pour BuretteDrivesView.xaml
/// </summary>
public partial class BuretteDrivesView : UserControl
{
    public BuretteDrivesView()
    {
        // Loads BuretteDrivesView.xaml; it must run before anything declared in that markup is
        // used.
        InitializeComponent();
    }
}
