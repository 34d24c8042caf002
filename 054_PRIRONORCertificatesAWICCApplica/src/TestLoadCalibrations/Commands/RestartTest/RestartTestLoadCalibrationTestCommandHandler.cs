/*
 * Restarts a test on the test-load calibration of one article and reports the outcome as a
 * validation result. It first reads the method selection. It then takes the mass unit of measure
 * from either the certificate's device or the NAWI control instrument setup. With that unit it
 * fetches the article's nominal gross weight, loads the calibration, builds an audit reason and
 * calls RestartTest. The calibration is saved after a successful restart, and the restart events
 * are dispatched after a successful save. The first failing step ends the chain and becomes the
 * returned error.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.RestartTest
{
    /// <summary>
    /// MediatR handler for RestartTestLoadCalibrationTestCommand; the payload is Unit, so callers
    /// learn only success or the validation state.
    /// </summary>
    public class
        RestartTestLoadCalibrationTestCommandHandler : IRequestHandler<RestartTestLoadCalibrationTestCommand,
        Result<Unit, IValidationState>>
    {
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;
        private readonly IDynamicTestLoadReadModelRepository _testLoadRepository;
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        /// <summary>
        /// Not called by this handler; handed to the calibration's RestartTest together with
        /// _indicationService and _nawiService.
        /// </summary>
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly IAwiccIndicationService _indicationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly INAWIControlInstrumentSetupRepository _nawiRepository;
        private readonly ICertificateRepository _certificateRepository;
        private readonly INAWIIndicationService _nawiService;


        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException at
        /// construction rather than partway through Handle.
        /// </summary>
        public RestartTestLoadCalibrationTestCommandHandler(
            ITestLoadCalibrationRepository testLoadCalibrationRepository,
            IDynamicTestLoadReadModelRepository dynamicTestLoadRepository,
            IMethodSelectionRepository methodSelectionRepository,
            IAwiccHighResolutionService awiccHighResolutionService,
            ICertificateRepository certificateRepository,
            INAWIControlInstrumentSetupRepository nawiRepository,
            IAwiccIndicationService awiccIndicationService, IDomainEventDispatcher domainEventDispatcher,
            INAWIIndicationService nawiService)
        {
            _testLoadCalibrationRepository = testLoadCalibrationRepository ??
                                             throw new ArgumentNullException(nameof(testLoadCalibrationRepository));
            _testLoadRepository = dynamicTestLoadRepository ??
                                  throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
            _methodSelectionRepository = methodSelectionRepository ??
                                         throw new ArgumentNullException(nameof(methodSelectionRepository));
            _highResolutionService = awiccHighResolutionService ??
                                     throw new ArgumentNullException(nameof(awiccHighResolutionService));
            _indicationService = awiccIndicationService ??
                                 throw new ArgumentNullException(nameof(awiccIndicationService));
            _domainEventDispatcher = domainEventDispatcher ??
                                     throw new ArgumentNullException(nameof(domainEventDispatcher));
            _certificateRepository = certificateRepository ??
                                     throw new ArgumentNullException(nameof(certificateRepository));
            _nawiRepository = nawiRepository ??
                              throw new ArgumentNullException(nameof(nawiRepository));
            _nawiService = nawiService ??
                           throw new ArgumentNullException(nameof(nawiService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(RestartTestLoadCalibrationTestCommand request,
            CancellationToken cancellationToken)
        {
            // A null command is a programming error and throws, unlike domain failures, which come
            // back inside the Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The lambdas are nested instead of chained flat so that methodSelection, article and
            // calibration stay in scope for the later steps. AsUnit drops the inner value and
            // keeps only success or the error.
            return await _methodSelectionRepository
                .GetAsync(cancellationToken)
                .Bind(methodSelection => GetMassUnitOfMeasure(methodSelection.TestMethods.UseNonAWIControlInstrument.Value, cancellationToken)
                .Bind(uom => _testLoadRepository.GetArticleInUomAsync(request.ArticleId, uom.DisplayName, cancellationToken)
                .Bind(article => _testLoadCalibrationRepository.GetAsync(request.ArticleId, cancellationToken)
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Bind(calibration => AuditReason.Create(request.AuditReason)
                .Bind(reason => calibration.RestartTest(reason, methodSelection.TestMethods.IndicationCollectMethod.Value, article.NominalGrossWeight,
                    _highResolutionService, _indicationService, _nawiService, methodSelection.TestMethods.UseNonAWIControlInstrument.Value,
                    request.ConveyorNumber)
                .Check(d => _testLoadCalibrationRepository.AddOrUpdateElementAsync(calibration, cancellationToken))
                .Tap(g =>
                {
                    // Reached only if RestartTest succeeded and the Check around
                    // AddOrUpdateElementAsync passed, so events are never dispatched for an
                    // unsaved restart.
                    CreateAudit(calibration);
                })))))
            ).AsUnit().ConfigureAwait(false);
        }
        
        /// <summary>
        /// The flag comes from the method selection's UseNonAWIControlInstrument. When it is false,
        /// the unit is the certificate device's MassUnitOfMeasure; when it is true, the unit is the
        /// NAWI weighing configuration's UnitOfMeasure. Its DisplayName is what the article lookup
        /// uses to express the nominal gross weight.
        /// </summary>
        private Task<Result<MassUnitOfMeasure, IValidationState>> GetMassUnitOfMeasure(bool useNAWI, CancellationToken cancellationToken)
        {
            if (!useNAWI)
                return _certificateRepository.GetAsync(cancellationToken).Map(cert => cert.Device.UnitsOfMeasure.MassUnitOfMeasure);


            return _nawiRepository.GetAsync(cancellationToken).Map(nawi => nawi.WeighingConfiguration.UnitOfMeasure);
        }

        /// <summary>
        /// Only TestLoadCalibrationIndicationRestartEvent instances are dispatched here; any other
        /// domain events stay on the aggregate untouched.
        /// </summary>
        private void CreateAudit(Domain.Context.TestLoadCalibrationDefinition.Aggregates.TestLoadCalibration test)
        {
            // ToList takes a snapshot because the loop removes items from DomainEvents, and
            // enumerating the live collection while removing from it could break the iteration.
            var events = test.DomainEvents.OfType<Domain.Context.TestLoadCalibrationDefinition.Events.TestLoadCalibrationIndicationRestartEvent>().ToList();
            foreach (var item in events)
            {
                _domainEventDispatcher.Dispatch(item);
                // Removing each event after dispatching it keeps a later pass over the same
                // aggregate instance from dispatching it twice.
                test.RemoveDomainEvent(item);
            }
        }
    }
}
