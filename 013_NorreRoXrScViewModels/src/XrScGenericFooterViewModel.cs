/*
 * Generic footer for XrSc screens; it passes the owning view model unchanged to
 * GenericFooterViewModel.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.XrSc.ViewModels
{
    public class XrScGenericFooterViewModel : GenericFooterViewModel
    {
        public XrScGenericFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
