/*
 * Code-behind for the master wizard view; the constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.EP.Master.View
{
    /// <summary>
    /// Interaction logic for MasterWizardView.xaml
    /// </summary>
    public partial class MasterWizardView : UserControl
    {
        public MasterWizardView()
        {
            InitializeComponent();
        }
    }
}
