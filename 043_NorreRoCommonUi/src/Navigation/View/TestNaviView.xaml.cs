namespace NorreRo.CommonUi.Navigation.View
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TestNaviView.xaml
    /// </summary>
    public partial class TestNaviView : UserControl
    {
        public TestNaviView()
        {
            // InitializeComponent must run first to create the XAML-declared controls.
            this.InitializeComponent();
        }
    }
}
