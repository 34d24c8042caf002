/*
 * Binds the shared final footer to a DKD screen's view model without changing its behaviour.
 */
namespace NorreRo.Dkd.ViewModels
{
    public class DkdFinalFooterViewModel : NorreRo.Core.ViewModels.FinalFooterViewModel
    {
        public DkdFinalFooterViewModel(NorreRo.Core.ViewModels.MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
