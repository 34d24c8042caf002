using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels {

    /// <summary>
    /// Header with the generic content only, bound to the FLV certificate type.
    /// </summary>
    public class HeaderViewModel : GenericHeaderViewModel<IFLVCertificate> {

        public HeaderViewModel(MiraCalBaseViewModel<IFLVCertificate> viewModel, string screenName) : base(viewModel, screenName) { }

    }

}
