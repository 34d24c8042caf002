/*
 * Header for XrPv screens bound to IXrPvCertificate. Unlike the certificate header, it adds no
 * device or customer fields and only forwards the view model and screen name.
 */
#region

using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;

#endregion

namespace NorreRo.XrPv.ViewModels
{
    public class XrPvGenericHeaderViewModel : GenericHeaderViewModel<IXrPvCertificate>
    {

        public XrPvGenericHeaderViewModel(MiraCalBaseViewModel<IXrPvCertificate> viewModel,
                                          string screenName)
            : base(viewModel, screenName)
        {
        }
    }
}
