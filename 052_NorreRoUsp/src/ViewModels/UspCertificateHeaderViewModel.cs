using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.ViewModels
{
    /// <summary>
    /// Header of the USP screens that show the certificate's device details (serial number, model,
    /// option, ranges). All behaviour comes from CertificateHeaderViewModel.
    /// </summary>
    public class UspCertificateHeaderViewModel : CertificateHeaderViewModel<IUspCertificate>
    {
        public UspCertificateHeaderViewModel(MiraCalBaseViewModel<IUspCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }
    }
}
