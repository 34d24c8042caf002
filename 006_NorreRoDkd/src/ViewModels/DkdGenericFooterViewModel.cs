/*
 * Binds the shared generic footer to a DKD screen's view model without changing its behaviour.
 */
namespace NorreRo.Dkd.ViewModels
{
    public class DkdGenericFooterViewModel : NorreRo.Core.ViewModels.GenericFooterViewModel
    {
        public DkdGenericFooterViewModel(NorreRo.Core.ViewModels.MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
