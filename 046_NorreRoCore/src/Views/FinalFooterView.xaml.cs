/*
 * Code-behind for a WPF user control that does nothing beyond loading its XAML content in the
 * constructor.
 */
using NorreRo.Core.ViewModels;
using System.Windows.Controls;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// Interaction logic for FinalFooterView.xaml
    /// </summary>
    public partial class FinalFooterView : UserControl
    {
        public FinalFooterView()
        {
            InitializeComponent();
        }
    }
}
