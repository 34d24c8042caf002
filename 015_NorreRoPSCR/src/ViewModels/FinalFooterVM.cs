/*
 * Passes the owning screen view model straight to the shared final-footer base class.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.PSCR.ViewModels
{
  public class FinalFooterVM : FinalFooterViewModel
  {
    public FinalFooterVM(MiraCalBaseViewModel viewModel) : base(viewModel)
    {
    }
  }
}
