using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            // The constructor only loads the XAML that defines the settings layout.
            InitializeComponent();
        }


    }
}
