/*
 * A WPF dialog view whose constructor only loads its markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.AttemptLimitationDialogs.View
{
    public partial class UpdateLimitReachedDialogView : UserControl
    {
        public UpdateLimitReachedDialogView()
        {
            InitializeComponent();
        }
    }
}
