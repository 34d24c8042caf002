/*
 * Stores and reads test load calibrations through a shared data-collection repository base, adding
 * domain event dispatch to writes and read-side queries. Every save goes through
 * AddOrUpdateElementAsync, which dispatches the calibration's pending domain events only after the
 * base save succeeds. The conditional save builds on it, so events are dispatched once whatever
 * the outcome. Reads either load one calibration by id or project over the whole stored
 * collection, and the injected type mapper turns aggregates into the results read model.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using TestLoadCalibrationObjectModel = PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration.TestLoadCalibrationDataModel;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestLoadCalibrationDefinition.Repositories
{
    /// <summary>
    /// A repository for managing <see cref="TestLoadCalibration"/> instances.
    /// </summary>
    internal sealed class TestLoadCalibrationRepository : AwiccDataCollectionRepositoryBase<TestLoadCalibration, TestLoadCalibrationObjectModel, string>, ITestLoadCalibrationRepository, ITestLoadCalibrationReadModelRepository
    {
        private readonly ITypeMapper _mapper;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IStorageRegistry _storageRegistry;

        /// <summary>
        /// Throws ArgumentNullException for any null dependency; the repository factory goes to the
        /// base class, which does the actual storage work.
        /// </summary>
        public TestLoadCalibrationRepository(ITypeMapper mapper,
                                             IDomainEventDispatcher domainEventDispatcher,
                                             IAwiccRepositoryFactory<ReadOnlyCollection<TestLoadCalibration>, ReadOnlyCollection<TestLoadCalibrationObjectModel>> repositoryFactory,
                                             IStorageRegistry storageRegistry)
        : base(repositoryFactory)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        /// <summary>
        /// Tap runs only on a successful result, so a failed base save leaves the entity's events
        /// undispatched and returns the base errors unchanged.
        /// </summary>
        public override Task<Result<Unit, IValidationState>> AddOrUpdateElementAsync(TestLoadCalibration entity, CancellationToken cancellationToken, bool updateStorage = true)
        {
            return base.AddOrUpdateElementAsync(entity, cancellationToken, updateStorage)
                .Tap(() =>
                {
                    entity.DispatchDomainEvents(_domainEventDispatcher);
                });
        }

        /// <summary>
        /// Persists the calibration when the preceding processing step succeeded; the incoming
        /// state is passed through for the caller unless the save fails, which returns the save's
        /// errors instead.
        /// </summary>
        public Task<Result<T, IValidationState>> TryAddOrUpdateElementOrDispatchEventsAsync<T>(Result<T, IValidationState> state, TestLoadCalibration calibration, CancellationToken cancellationToken)
        {
            // Domain events are dispatched on both paths: after a successful save by
            // AddOrUpdateElementAsync, and on failure without saving, so a failed step still
            // records its events.
            return state
                .Check(_ => AddOrUpdateElementAsync(calibration, cancellationToken))
                .TapError(() => calibration.DispatchDomainEvents(_domainEventDispatcher)); // Error means that something was wrong in processing and we want to save event in data
        }

        /// <summary>
        /// A load failure passes through as an error, while a successful load that yields null
        /// gives an empty array rather than null, so callers can enumerate the result without a
        /// null check.
        /// </summary>
        public Task<Result<IReadOnlyCollection<TestLoadCalibrationIndication>, IValidationState>> GetIndicationsAsync(string id, CancellationToken cancellationToken)
        {
            return GetAsync(id, cancellationToken)
                .Map((TestLoadCalibration calibration) => calibration?.Indications ?? Array.Empty<TestLoadCalibrationIndication>());
        }

        /// <summary>
        /// Any load failure collapses into None at the Finally step, so a caller cannot tell "not
        /// found" from "lookup failed".
        /// </summary>
        public Task<Maybe<TestLoadCalibrationResultsReadModel>> GetResultsAsync(string id, CancellationToken cancellationToken)
        {
            return GetAsMaybeAsync(id, cancellationToken)
                .Map(Map)
                .Finally((result) => result.IsSuccess ? result.Value : Maybe<TestLoadCalibrationResultsReadModel>.None);
        }

        /// <summary>
        /// The projection runs over the whole stored collection; if that collection is null, the
        /// success value is null rather than an empty sequence.
        /// </summary>
        public async Task<Result<IEnumerable<string>, IValidationState>> GetCalibratedArticlesIds(CancellationToken cancellationToken)
        {
            return await GetPropertyValueAsync(c => c?.Select(x => x.Id), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Both a failed lookup and a null collection come back as null, so null here covers "no
        /// data" as well as "error".
        /// </summary>
        public async Task<DateTimeOffset?> GetLatestTestDateAsync(CancellationToken cancellationToken)
        {
            return await GetPropertyValueAsync(c => c?.Max(x => x.CompletedTimestamp), cancellationToken)
                .Match(
                    (DateTimeOffset? r) => r,
                    (IValidationState _) => (DateTimeOffset?)null)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// The mapped read model converts implicitly to a Maybe, and an absent calibration stays
        /// None without reaching the mapper.
        /// </summary>
        private Maybe<TestLoadCalibrationResultsReadModel> Map(Maybe<TestLoadCalibration> result)
        {
            return result.Match(
                (TestLoadCalibration calibration) => _mapper.Map<TestLoadCalibration, TestLoadCalibrationResultsReadModel>(calibration),
                () => Maybe<TestLoadCalibrationResultsReadModel>.None
            );
        }

        /// <summary>
        /// Maps a single loaded aggregate; the return value is wrapped in a Maybe by implicit
        /// conversion.
        /// </summary>
        private Maybe<TestLoadCalibrationResultsReadModel> Map(TestLoadCalibration calibration)
        {
            return _mapper.Map<TestLoadCalibration, TestLoadCalibrationResultsReadModel>(calibration);
        }
    }
}
