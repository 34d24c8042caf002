/*
 * Code-behind for a WPF user control: the constructor only loads the XAML-defined layout through
 * InitializeComponent and adds no behavior.
 */
using NorreRo.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// Interaction logic for EquipmentView.xaml
    /// </summary>
    public partial class EquipmentView : UserControl
    {
        public EquipmentView()
        {
            InitializeComponent();
        }
    }
}
