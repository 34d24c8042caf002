/*
 * Serves the single certificate held by this context. The base class loads the aggregate, and the
 * members here read single values from it or build the test summaries read model from its
 * calibration info. DeviceId and CertificateCode wait synchronously for the asynchronous load and
 * take Value from its result directly.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Certificate;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Factories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ReadModels;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.Repositories
{
    using PRIRONOR.Certificates.Shared.Application;

    /// <summary>
    /// The four interfaces are all served by one instance, so each caller reads the same
    /// certificate through the base class.
    /// </summary>
    public sealed class CertificateRepository :
         BurCalCertDataRepositoryBase<BurCalCertCertificateAggregate, CertificateDataModel>,
         ICertificateRepository, ICertificateQueryRepository, ICreateCertificateInfoRepository, ICertificateConfigurationRepository
    {
        public CertificateRepository(IBurCalCertDataRepositoryFactory<BurCalCertCertificateAggregate, CertificateDataModel> repositoryFactory)
            : base(repositoryFactory)
        {
        }

        public long? DeviceId
        {
            get
            {
                // This class keeps no copy between reads, so every access to the property goes
                // through GetAsync again.
                var certificateResult = GetAsync(CancellationToken.None).GetAwaiter().GetResult();
                // The device id is returned as a nullable long, so this getter never yields null.
                return certificateResult.Value.Device.Id.Value;
            }
        }

        public string CertificateCode
        {
            get
            {
                var certificateResult = GetAsync(CancellationToken.None).GetAwaiter().GetResult();
                return certificateResult.Value.CertificateCode;
            }
        }

        public async Task<string> GetCertificateId(CancellationToken cancellationToken)
        {
            var certificateResult = await GetAsync(CancellationToken.None).ConfigureAwait(false);
            return certificateResult.Value.Id.Value;
        }

        /// <summary>
        /// The lambda picks the calibration info out of the certificate, and the base
        /// GetReadModelAsync turns it into the summaries read model. Its outcome, success or
        /// validation state, is passed back unchanged.
        /// </summary>
        public async Task<Result<BuretteTestSummariesReadModel, IValidationState>> GetSummariesAsync(CancellationToken cancellationToken)
        {
            return await this.GetReadModelAsync<DevicesCalibrationInfo, BuretteTestSummariesReadModel>(cert => cert.CalibrationInfo,
            cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
