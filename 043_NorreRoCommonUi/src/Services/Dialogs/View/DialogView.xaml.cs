/*
 * Code-behind for the dialog user control; its constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace NorreRo.CommonUi.Services.Dialogs.View
{
    public partial class DialogView : UserControl
    {
        public DialogView()
        {
            InitializeComponent();
        }
    }
}
