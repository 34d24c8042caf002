/*
 * Declares updates to temporary storage, either with certificate data from a persistence model or
 * with any domain model whose type is chosen per call.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;

namespace PRIRONOR.Certificates.TCC.Application.TemporaryStorage
{
    public interface ITemporaryStorageUpdateService
    {
        Task UpdateCertificateData(CertificateDataModel certificateDataModel, CancellationToken cancellationToken);
        Task UpdateStorage<TDomainModel>(TDomainModel domainModel, CancellationToken cancellationToken);
    }
}
