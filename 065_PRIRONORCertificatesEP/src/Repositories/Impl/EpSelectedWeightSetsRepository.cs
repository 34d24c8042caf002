/*
 * Serves weight-set data from the certificate model's Tests.AvailableWeightSets, fetching the
 * model again through ICertificateRepository on every call. GetCertificateWeightSets returns the
 * whole set, and GetWeightItems resolves weight ids against it. A missing certificate model
 * surfaces as the certificate repository's exception, not as a failed Result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Repositories.Impl
{
    public class EpSelectedWeightSetsRepository : ICertificateWeightSetsRepository
    {
        private readonly ICertificateRepository _certificateRepository;

        public EpSelectedWeightSetsRepository(ICertificateRepository certificateRepository)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// Shared by both public methods so each reads the weight sets from the current certificate
        /// model.
        /// </summary>
        private async Task<CertificateWeightSets> GetWeightSets(CancellationToken cancellationToken)
        {
            var cert = await _certificateRepository.GetCertificateModel(cancellationToken).ConfigureAwait(true);
            return  cert.Tests.AvailableWeightSets;
        }
        


        public async Task<Result<IWeightSetsModel, IValidationState>> GetCertificateWeightSets(
            CancellationToken cancellationToken)
        {
            var wsModel = await GetWeightSets(cancellationToken).ConfigureAwait(true);
            // The weight-set model is converted implicitly into a successful Result; this method
            // never returns a failure.
            return wsModel;
        }

        public async Task<Result<System.Collections.Generic.IEnumerable<WeightSetItemObject>, IValidationState>>
            GetWeightItems(System.Collections.Generic.IEnumerable<WeightId> weightIds, CancellationToken cancellationToken)
        {
            // A null id list throws rather than producing a failed Result, while unknown ids give
            // a failed Result.
            if (weightIds == null)
            {
                throw new ArgumentNullException(nameof(weightIds));
            }

            var wsModel = await GetWeightSets(cancellationToken).ConfigureAwait(true);

            // Output order and count match weightIds, with duplicates repeated. The first failed
            // FindWeight is returned as a failed Result.
            var lookups = weightIds.Select((id) => wsModel.FindWeight(id)).ToArray();
            // The lookups were already materialised by ToArray, so FindWeight runs exactly once
            // per id before this check. An empty id list skips the loop and yields an empty
            // successful result.
            foreach (var lookup in lookups)
            {
                if (lookup.IsFailure)
                {
                    return Result.Failure<System.Collections.Generic.IEnumerable<WeightSetItemObject>, IValidationState>(lookup.Error);
                }
            }

            // Reading Value is safe here because the loop above has returned on any failed lookup.
            var result = lookups.Select((r) => r.Value).ToArray();

            return result;
        }
    }
}
