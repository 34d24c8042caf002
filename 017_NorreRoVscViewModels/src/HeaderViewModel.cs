/*
 * A header view model for certificate screens that forwards the view model and screen name to
 * GenericHeaderViewModel and adds no behaviour.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.VSC.Models;

namespace NorreRo.Vsc.ViewModels
{
    public class HeaderViewModel : GenericHeaderViewModel<IVsCertificate>
    {
        public HeaderViewModel(MiraCalBaseViewModel<IVsCertificate> viewModel, string screenName) : base(viewModel, screenName)
        {
        }
    }
}
