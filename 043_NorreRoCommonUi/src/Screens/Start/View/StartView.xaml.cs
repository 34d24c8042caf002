using System.Windows.Controls;

namespace NorreRo.CommonUi.Screens.Start.View
{
  /// <summary>
  /// Interaction logic for StartView.xaml
  /// </summary>
  public partial class StartView : UserControl
  {
    public StartView()
    {
      // Builds this view's content from StartView.xaml; without it the screen stays empty.
      InitializeComponent();
    }
  }
}
