/*
 * Loads weight data for the certificate: either the whole weight sets model, or the weight items
 * for a given list of weight ids. Both calls are asynchronous, take a cancellation token, and
 * return either the data or a validation state.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace PRIRONOR.Certificates.Shared.Repositories
{
    public interface ICertificateWeightSetsRepository
    {
        Task<Result<IWeightSetsModel, IValidationState>> GetCertificateWeightSets(
            CancellationToken cancellationToken);

        Task<Result<IEnumerable<WeightSetItemObject>, IValidationState>> GetWeightItems(
            IEnumerable<WeightId> weightIds,
            CancellationToken cancellationToken);
    }
}
