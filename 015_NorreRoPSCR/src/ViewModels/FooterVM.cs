/*
 * Passes the owning screen view model straight to the shared generic footer base class.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.PSCR.ViewModels
{
  public class FooterVM : GenericFooterViewModel
  {
    public FooterVM(MiraCalBaseViewModel viewModel) : base(viewModel)
    {
    }
  }
}
