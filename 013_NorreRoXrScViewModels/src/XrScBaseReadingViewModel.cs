using ISFS.WPF.Core.DataModels;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrSc.Models;

namespace NorreRo.XrSc.ViewModels
{
    /// <summary>
    /// The base viewmodel for all readings in an X-Ray and Scattered Radiation certificate.
    /// </summary>
    /// <typeparam name="TV">The test viewmodel the reading belongs to.</typeparam>
    public abstract class XrScBaseReadingViewModel<TV> : BaseReadingViewModel<TV, IXrScCertificate> where TV : BaseTestViewModel<IXrScCertificate>
    {
        /// <summary>
        /// Adds no state; the owning test view model is handed to BaseReadingViewModel unchanged.
        /// </summary>
        protected XrScBaseReadingViewModel(TV testViewModel) : base(testViewModel)
        {
        }
    }
}
