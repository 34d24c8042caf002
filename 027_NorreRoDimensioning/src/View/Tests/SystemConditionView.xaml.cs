/*
 * WPF code-behind for a RequiredFocusControl whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.View.Tests
{
    /// <summary>
    /// Interaction logic for SystemConditionView
    /// </summary>
    public partial class SystemConditionView : RequiredFocusControl
    {
        public SystemConditionView()
        {
            InitializeComponent();
        }
    }
}
