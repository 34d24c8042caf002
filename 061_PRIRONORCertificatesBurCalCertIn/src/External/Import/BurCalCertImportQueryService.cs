using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Services.CertsRepository;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Import;

/// <summary>
/// <inheritdoc />
/// </summary>
public class BurCalCertImportQueryService : CertificateImportService<CertificateImportSummary<CertificateDataModel>>
{
    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public BurCalCertImportQueryService(IServiceDocumentsReader repositoryReader,
        ICertImportDataReader<CertificateImportSummary<CertificateDataModel>> certImportDataReader,
        IOpinionOverview<CertificateImportSummary<CertificateDataModel>> opinionOverview)
        : base(repositoryReader, certImportDataReader, opinionOverview)
    { }

    /// <inheritdoc />
    protected override async Task AlterQuery(CertificateRepositoryQuery query, CancellationToken cancellationToken)
    {
        // The base adjustments run first, so the settings below override whatever the base put on
        // the same fields.
        await base.AlterQuery(query, cancellationToken).ConfigureAwait(true);

        // A null query is tolerated after the base call and simply left unchanged.
        if (query is null)
        {
            return;
        }

        // Restricts results to this certificate type in addition to any codes already present.
        query.CertificateCodes.Add("BurCalCert");

        // Clears any device filter, so certificates for all devices are returned.
        query.DeviceId = null;

        // Only finished certificates can be imported (CertificateStatusReviewer gives the others an
        // opinion, and Filter drops them), so the suspended ones are not asked for.
        query.Suspended = false;
    }

    /// <inheritdoc />
    protected override IReadOnlyCollection<CertificateImportSummary> Filter(
        IReadOnlyCollection<CertificateImportSummary> queryResult)
        => queryResult.Where(c => c.Opinions?.Count == 0).ToArray();
}
