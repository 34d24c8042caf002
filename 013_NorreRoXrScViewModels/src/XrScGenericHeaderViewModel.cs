/*
 * Generic header for XrSc screens; it passes the owning view model and screen name to
 * GenericHeaderViewModel and adds nothing of its own.
 */
using PRIRONOR.Certificates.XrSc.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.XrSc.ViewModels
{
    public class XrScGenericHeaderViewModel : GenericHeaderViewModel<IXrScCertificate>
    {
        public XrScGenericHeaderViewModel(MiraCalBaseViewModel<IXrScCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }
    }
}
