/*
 * Thin CwPv wrapper over the final footer that passes the owning view model straight to the base.
 */
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{
    public class CwPvFinalFooterViewModel : FinalFooterViewModel
    {
        public CwPvFinalFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
