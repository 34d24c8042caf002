/*
 * Binds the generic header view model to CLV certificates, passing the screen view model and
 * screen name straight to the base constructor.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.CLV.Models;
using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

namespace NorreRo.CLV.ViewModels
{
    public class HeaderViewModel : GenericHeaderViewModel<ICLVCertificate>
    {
        public HeaderViewModel(MiraCalBaseViewModel<ICLVCertificate> viewModel, string screenName) : base(viewModel,
            screenName)
        {

        }
    }
}
