/*
 * Code-behind for a WPF header control: the constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Views
{
    /// <summary>
    /// Interaction logic for GenericHeaderView.xaml
    /// </summary>
    public partial class GenericHeaderView : UserControl
    {
        public GenericHeaderView()
        {
            InitializeComponent();
        }

    }
}
