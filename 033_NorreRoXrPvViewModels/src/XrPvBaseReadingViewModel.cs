/*
 * Binds the generic reading view-model base to the XrPv certificate type, so each reading wraps an
 * XrPv test view model.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.ViewModels
{
    public abstract class XrPvBaseReadingViewModel<TV> : BaseReadingViewModel<TV, IXrPvCertificate>
    where TV : NorreRo.Core.ViewModels.BaseTestViewModel<IXrPvCertificate>
    {
        protected XrPvBaseReadingViewModel(TV testViewModel)
            : base(testViewModel)
        {
        }
    }
}
