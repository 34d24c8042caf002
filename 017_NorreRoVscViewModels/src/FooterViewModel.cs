/*
 * A footer view model that passes the given screen view model to GenericFooterViewModel and adds
 * nothing else.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    public class FooterViewModel : GenericFooterViewModel
    {
        public FooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {

        }
    }
}
