/*
 * Defines a command that sets the test load at a given position of a stored static test, together
 * with its handler. The handler first reads the device settings and the method selection. It then
 * builds a load candidate from the request and, in one Result chain, resolves the test id, the
 * mass unit and the stored test. It applies the load through SetTestLoad, passing the services and
 * the method-selection tolerance and legal flags. The test is saved only if every step succeeded,
 * and otherwise the first failure's validation state is returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using NorreRo.Common.Domain.Common.ValueObjects;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Services;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue
{
    public record SetSEOITestLoadValueCommand : SetTestLoadCommand<LoadCandidate>
    {
        public SetSEOITestLoadValueCommand()
        {
        }

        /// <summary>
        /// State and Position have no setters, so this constructor is the only place they get
        /// values. The parameterless constructor leaves State null and Position 0.
        /// </summary>
        public SetSEOITestLoadValueCommand(StaticTestProgressStateDto state, int position) : this()
        {
            State = state;
            Position = position;
        }

        public StaticTestProgressStateDto State { get; }

        public int Position { get; }
    }

    public class SetSEOITestLoadValueCommandHandler : IRequestHandler<SetSEOITestLoadValueCommand, Result<Unit, IValidationState>>
    {
        private ISEOITestRepository _seoiRepository;
        private IDeviceSettingsService _deviceSettingsService;
        private ITestLoadSeriesService _testLoadSeriesService;
        private ISpecificationFactory _specificationFactory;
        private IAWIIndicationService _indicationService;
        private readonly IMethodSelectionReadModelRepository _methodSelections;
        private readonly IAwiccStaticToleranceService _toleranceService;
        public SetSEOITestLoadValueCommandHandler(ISEOITestRepository sEOITestRepository, IDeviceSettingsService deviceSettingsService, ITestLoadSeriesService testLoadSeriesService, ISpecificationFactory specificationFactory, IAWIIndicationService indicationService,
            IMethodSelectionReadModelRepository methodSelections, IAwiccStaticToleranceService toleranceService)
        {
            _seoiRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _methodSelections = methodSelections;
            _toleranceService = toleranceService;
        }
        public async Task<Result<Unit, IValidationState>> Handle(SetSEOITestLoadValueCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Both reads run before the test id is validated, so they happen even when the chain
            // below later fails.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            // The method selection's tolerance and legal services give the MPE at the new load.
            var methodSelection = await _methodSelections.GetReadModelAsync(cancellationToken).ConfigureAwait(false);
            // When request.TestLoad or its inner TestLoad is null, an empty TestLoadDto is used
            // instead, so SetTestLoad always receives a non-null load.
            var candidate = new SEOITestLoadCandidate{ Position = request.Position, 
                TestLoad = request.TestLoad?.TestLoad ?? new TestLoadDto() };

            // The Binds are nested rather than chained flat so that id and massuom stay in scope
            // for the SetTestLoad call. A failure in the id, the unit or the lookup returns early
            // without touching the repository again.
            return await StaticTestId.Create(request.State.Stage, request.State.LaneNumber, request.State.ConveyorNumber)
                    .Bind(id => MassUnitOfMeasure.Create(deviceSettings.MassUnitOfMeasure)
                    .Bind(massuom => _seoiRepository.GetAsync(id, cancellationToken)
                    .Bind(test => test.SetTestLoad(candidate,id.ConveyorNumber,massuom , _testLoadSeriesService, _deviceSettingsService, _specificationFactory, _indicationService,
                        methodSelection.Tolerances.ToAwiccToleranceName(), methodSelection.Services.LegalCertification, methodSelection.Services.LegalVerification, _toleranceService)
                    .Check(_ => _seoiRepository.AddOrUpdateElementAsync(test,cancellationToken, true))))).AsUnit().ConfigureAwait(false);
        }
    }
}
