/*
 * WPF user control whose constructor only loads the layout defined in its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.SelectEquipment.Views
{
    /// <summary>
    /// Interaction logic for SelectEquipmentView.xaml
    /// </summary>
    public partial class SelectEquipmentView : UserControl
    {
        public SelectEquipmentView()
        {
            // Named markup elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
