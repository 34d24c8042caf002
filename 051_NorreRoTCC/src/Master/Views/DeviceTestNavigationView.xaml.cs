/*
 * WPF user control code-behind whose constructor loads the XAML layout and sets no DataContext of
 * its own.
 */
using NorreRo.Common.Domain;
using NorreRo.TCC.Master.ViewModels;
using System.Windows.Controls;

namespace NorreRo.TCC.Master.Views {
    public partial class DeviceTestNavigationView : UserControl {
        public DeviceTestNavigationView() {
            InitializeComponent();
        }
    }
}
