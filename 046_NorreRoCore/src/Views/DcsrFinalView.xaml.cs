/*
 * Code-behind that only creates this view's elements from XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.Core.Common;

namespace NorreRo.Core.Views
{
    public partial class DcsrFinalView
    {
        public DcsrFinalView()
        {
            InitializeComponent();
        }
    }
}
