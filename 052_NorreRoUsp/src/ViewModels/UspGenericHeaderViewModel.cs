using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.ViewModels
{
    /// <summary>
    /// Header of the USP screens that show no certificate details. All behaviour comes from
    /// GenericHeaderViewModel.
    /// </summary>
    public class UspGenericHeaderViewModel : GenericHeaderViewModel<IUspCertificate>
    {
        public UspGenericHeaderViewModel(MiraCalBaseViewModel<IUspCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }
    }

    /// <summary>
    /// Footer of the USP screens. All behaviour comes from GenericFooterViewModel.
    /// </summary>
    public class UspGenericFooterViewModel : GenericFooterViewModel
    {
        public UspGenericFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
