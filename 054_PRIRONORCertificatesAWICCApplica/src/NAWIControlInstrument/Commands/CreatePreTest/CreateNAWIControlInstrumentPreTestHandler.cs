/*
 * Creates the pre-test the first time it is requested. Handle loads the stored pre-test, and only
 * when none exists does it build a candidate from the article that is heaviest by gross weight,
 * the device settings and the stored setup. The aggregate's Create then checks that candidate, and
 * the result is saved. Whether it is new or already stored, the pre-test's pending domain events
 * are handed to the dispatcher and then cleared. A failure at any step stops the chain and is
 * returned as the validation state, so the caller learns only success or errors.
 */
using NorreRo.Common.Domain.Extensions;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.CreatePreTest
{
    public record CreateNAWIControlInstrumentPreTestHandler : IRequestHandler<CreateNAWIControlInstrumentPreTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModelRepository;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly INAWIIndicationService _nAWIIndicationService;
        private readonly ITestLoadSeriesService _testLoadSeriesService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Repository for the pre-test itself, used both to look it up and to save a new one.
        /// </summary>
        private readonly INAWIControlInstrumentPreTestRepository _nAWIControlInstrumentPreTest;
        private readonly INAWIControlInstrumentSetupRepository _nAWIControlInstrumentSetupRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        /// <summary>
        /// Each injected collaborator is checked for null, so a missing registration fails when the
        /// handler is built rather than during a request.
        /// </summary>
        public CreateNAWIControlInstrumentPreTestHandler(IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository, ISpecificationFactory specificationFactory, INAWIIndicationService nAWIIndicationService, ITestLoadSeriesService testLoadSeriesService, IDeviceSettingsService deviceSettingsService, INAWIControlInstrumentPreTestRepository nAWIControlInstrumentPreTest, INAWIControlInstrumentSetupRepository nAWIControlInstrumentSetupRepository, IDomainEventDispatcher domainEventDispatcher)
        {
            _dynamicTestLoadReadModelRepository = dynamicTestLoadReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _nAWIIndicationService = nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService));
            _testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _nAWIControlInstrumentPreTest = nAWIControlInstrumentPreTest ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentPreTest));
            _nAWIControlInstrumentSetupRepository = nAWIControlInstrumentSetupRepository ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentSetupRepository));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateNAWIControlInstrumentPreTestCommand request, CancellationToken cancellationToken)
        {
            // Pure starts from no request data, so the command's contents are never read. An
            // existing pre-test skips BindIf and is not saved again. A new one is saved before its
            // events are dispatched, so dispatch follows a successful save. Clearing after
            // dispatch keeps this instance from sending the same events twice.
            return await ValidationStateBuilder.Pure()
                .Bind(_ => _nAWIControlInstrumentPreTest.GetAsync(cancellationToken))
                .BindIf(nawi => nawi is null,
                _ => CreateCandidate(cancellationToken).Bind(cand => NAWIControlInstrumentPreTest.Create(cand, _nAWIIndicationService, _testLoadSeriesService, _specificationFactory)).Check(nawi => _nAWIControlInstrumentPreTest.AddOrUpdateAsync(nawi, cancellationToken)))
                .Tap(c => c.DomainEvents.ForEach(a => _domainEventDispatcher.Dispatch(a)))
                .Tap(c => c.ClearDomainEvents())
                .AsUnit<NAWIControlInstrumentPreTest>().ConfigureAwait(false);
        }

        /// <summary>
        /// The article and device settings are read before the setup lookup. A failed setup lookup
        /// is returned as is, and no candidate is built; so is a setup not stored yet (the setup
        /// screen stores it before this screen).
        /// </summary>
        private async Task<Result<NAWIControlInstrumentPreTestCandidate, IValidationState>> CreateCandidate(CancellationToken cancellationToken)
        {
            // The article and the settings are awaited as plain values and used directly, outside
            // the result chain.
            var article = await _dynamicTestLoadReadModelRepository.GetHeaviestArticleByGrossWeight(cancellationToken)
                .ConfigureAwait(false);
            var settings = await _deviceSettingsService.GetDeviceSettings(cancellationToken)
                .ConfigureAwait(false);

            // The setup supplies the weighing configuration. MaxCapacity is the largest capacity
            // over its ranges, so ranges of 15 and 30 give 30. MassUnitOfMeasure is the
            // configuration unit's name, kept beside the device's own mass unit from the settings.
            var candidate = await _nAWIControlInstrumentSetupRepository.GetAsync(cancellationToken)
                .Ensure(setup => setup != null, _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(NAWIControlInstrumentSetup), string.Empty)).Error)
                .Map(setup => new NAWIControlInstrumentPreTestCandidate()
                {
                    Setup = new NAWIControlInstrumentPreTestSetupCandidate()
                    {
                        ArticleId = article.TestLoadId,
                        ArticleName = article.Name,
                        MaxCapacity = setup.WeighingConfiguration.Ranges.Max(c => c.Capacity),
                        DeviceMassUnitOfMeasure = settings.MassUnitOfMeasure,
                        MassUnitOfMeasure = setup.WeighingConfiguration.UnitOfMeasure.Name,
                        NominalGrossWeight = article.NominalGrossWeight
                    }
                })
                .ConfigureAwait(false);

            return candidate;
        }
    }

}
