/*
 * Looks up the current device's id, loads that device's test record and exposes its weight sets,
 * either whole or as individual weights picked out by id. Both public methods go through the
 * private GetWeightSets, so a failure while resolving the device id or loading the test comes back
 * as a failed Result carrying the validation state rather than as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Repositories.Impl
{
    public class BtrSelectedWeightSetsRepository : ICertificateWeightSetsRepository
    {
        private readonly IDeviceTestsRepository    _testsRepository;
        private readonly IDeviceIdProvider deviceIdProvider;

        public BtrSelectedWeightSetsRepository(IDeviceTestsRepository testsRepository, IDeviceIdProvider deviceIdProvider)
        {
            _testsRepository    = testsRepository  ?? throw new ArgumentNullException(nameof(testsRepository));
            this.deviceIdProvider = deviceIdProvider ?? throw new ArgumentNullException(nameof(deviceIdProvider));
        }

        /// <summary>
        /// The chain short-circuits: if CurrentDeviceId fails, GetDeviceTest is never called, and
        /// the cast to IWeightSetsModel only runs on a successful test lookup.
        /// </summary>
        async Task<Result<IWeightSetsModel, IValidationState>> GetWeightSets(CancellationToken cancellationToken) => await deviceIdProvider
            .CurrentDeviceId()
            .Bind(async did => await _testsRepository
                .GetDeviceTest(did, cancellationToken)
                .ConfigureAwait(false))
            .Map(deviceTest => (IWeightSetsModel)deviceTest.WeightSets)
            .ConfigureAwait(false);

        public async Task<Result<IWeightSetsModel, IValidationState>> GetCertificateWeightSets(CancellationToken cancellationToken) => await GetWeightSets(cancellationToken).ConfigureAwait(false);

        public async Task<Result<IEnumerable<WeightSetItemObject>, IValidationState>> GetWeightItems(IEnumerable<WeightId> weightIds, CancellationToken cancellationToken)
        {
            // A null list is a caller error and throws, unlike lookup failures, which come back
            // inside the Result.
            if (weightIds == null)
            {
                throw new ArgumentNullException(nameof(weightIds));
            }

            // Each id goes through FindWeight, and the per-id results are folded with
            // LinkedList.Append, starting from an empty successful list; an empty weightIds
            // therefore yields a successful empty sequence.
            return (await GetWeightSets(cancellationToken)
                .ConfigureAwait(false))
                .Bind(ws => weightIds.Select(id => ws.FindWeight(id)).Fold(LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<WeightSetItemObject>>()))
                .Map(x => x.AsEnumerable());
        }
    }
}
