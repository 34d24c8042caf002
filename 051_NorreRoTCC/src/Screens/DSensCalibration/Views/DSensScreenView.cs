using System.Windows.Controls;

namespace NorreRo.TCC.Screens.DSensCalibration.Views
{
    /// <summary>
    /// Interaction logic for DSensScreenView.xaml
    /// </summary>
    public partial class DSensScreenView : UserControl
    {
        public DSensScreenView()
        {
            // Loads DSensScreenView.xaml; elements named in the markup exist only after this call.
            InitializeComponent();
        }
    }
}
