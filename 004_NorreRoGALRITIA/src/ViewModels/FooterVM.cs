/*
 * Generic footer that forwards its owning view model to the base class.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.GALRITIA.ViewModels
{
    public class FooterVM : GenericFooterViewModel
    {
        public FooterVM(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
