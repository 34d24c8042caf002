/*
 * Thin CwPv wrapper over the generic footer that hands the owning view model to the base
 * unchanged.
 */
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{
    public class CwPvGenericFooterViewModel : GenericFooterViewModel
    {
        public CwPvGenericFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
