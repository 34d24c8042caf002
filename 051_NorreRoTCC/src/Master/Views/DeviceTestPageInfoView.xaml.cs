/*
 * WPF user control code-behind whose constructor only builds the element tree declared in XAML.
 */
using NorreRo.Common.Domain;
using System.Windows.Controls;

namespace NorreRo.TCC.Master.Views {
    public partial class DeviceTestPageInfoView : UserControl {
        public DeviceTestPageInfoView() {
            InitializeComponent();
        }
    }
}
