/*
 * A WPF user control whose constructor only loads its markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.View
{
    public partial class AddEquipmentIconButton : UserControl
    {
        public AddEquipmentIconButton()
        {
            InitializeComponent();
        }
    }
}
