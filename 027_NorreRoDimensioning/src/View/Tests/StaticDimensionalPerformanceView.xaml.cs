/*
 * WPF code-behind for a RequiredFocusControl; the constructor only loads the XAML layout, so
 * behavior comes from markup and the base class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using NorreRo.Dimensioning.ViewModel;
using NorreRo.Core.Common;

namespace NorreRo.Dimensioning.View.Tests
{
    /// <summary>
    /// Interaction logic for StaticDimensionalPerformanceView.xaml
    /// </summary>
    public partial class StaticDimensionalPerformanceView : RequiredFocusControl
    {
        public StaticDimensionalPerformanceView()
        {
            // Builds the element tree declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
