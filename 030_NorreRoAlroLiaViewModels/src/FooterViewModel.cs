using NorreRo.Core.ViewModels;

namespace NorreRo.AlroLia.ViewModels
{
  /// <summary>
  /// FooterViewModel is ViewModel representing a footer part of the page
  /// </summary>
  public class FooterViewModel : GenericFooterViewModel
  {
    /// <summary>
    /// Constructor of FooterViewModel
    /// </summary>
    /// <param name="viewModel">MiraCal BaseViewModel</param>
    public FooterViewModel(MiraCalBaseViewModel viewModel)
      : base(viewModel)
    {
    }
  }
}
