/*
 * Wraps the core final footer view model, passing the screen view model unchanged to its base.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    public class FinalFooterViewModel : Core.ViewModels.FinalFooterViewModel
    {

        public FinalFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {

        }



    }
}
