/*
 * Footer that only passes the owning view model on to GenericFooterViewModel.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.SSTR.ViewModels
{
    public class FooterVM : GenericFooterViewModel
    {
        public FooterVM(MiraCalBaseViewModel viewModel) : base(viewModel) { }
    }
}
