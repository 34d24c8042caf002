/*
 * Rolls back a weighing reading view model. The generic constraints tie the test view model and
 * the certificate types together.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Models.DataIntegrity.AuditRules
{
    public interface IAuditedReading<T, TCertificate>
        where T : BaseTestViewModel<TCertificate>
        where TCertificate : IWeighingCertificate<ICertificateCustomer, ICertificateWeighingDevice, IWeighingSpecificationData>
    {
        void Rollback(BaseWeighingReadingViewModel<T, TCertificate> vm);
    }
}
