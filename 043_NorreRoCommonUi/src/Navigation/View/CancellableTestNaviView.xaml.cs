/*
 * WPF user control code-behind whose only job is loading its XAML layout.
 */
namespace NorreRo.CommonUi.Navigation.View
{
    using System.Windows.Controls;

    public partial class CancellableTestNaviView : UserControl
    {   
        public CancellableTestNaviView()
        {
            this.InitializeComponent();
        }
    }
}
