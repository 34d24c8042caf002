/*
 * Code-behind for the conveyor selector view; the constructor only loads the layout defined in
 * XAML.
 */
using System.Windows.Controls;

namespace NorreRo.AWICC.Screens.CommonElements.ConveyorSelector.View
{
    /// <summary>
    /// Interaktionslogik für ConveyorSelectorView.xaml
    /// </summary>
    public partial class ConveyorSelectorView : UserControl
    {
        public ConveyorSelectorView()
        {
            InitializeComponent();
        }
    }
}
