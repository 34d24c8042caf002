/*
 * WPF user control code-behind whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.InitResume.View
{
    public partial class ResumeView : UserControl
    {
        public ResumeView()
        {
            InitializeComponent();
        }
    }
}
