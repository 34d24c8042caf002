using NorreRo.CLV.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    /// <summary> The certificate header of the legal-inspection screens. </summary>
    public class CLVCertificateHeaderViewModel : CertificateHeaderViewModel<ICLVCertificate>
    {
        public CLVCertificateHeaderViewModel(MiraCalBaseViewModel<ICLVCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }
    }
}
