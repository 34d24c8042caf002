/*
 * Final-screen footer that forwards its owning view model to the base class.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.GALRITIA.ViewModels
{
    public class FinalFooterVM : FinalFooterViewModel
    {
        public FinalFooterVM(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
