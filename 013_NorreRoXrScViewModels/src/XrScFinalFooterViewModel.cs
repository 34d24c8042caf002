/*
 * Final footer for XrSc screens; it passes the owning view model unchanged to
 * FinalFooterViewModel.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.XrSc.ViewModels
{
    public class XrScFinalFooterViewModel : FinalFooterViewModel
    {
        public XrScFinalFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
