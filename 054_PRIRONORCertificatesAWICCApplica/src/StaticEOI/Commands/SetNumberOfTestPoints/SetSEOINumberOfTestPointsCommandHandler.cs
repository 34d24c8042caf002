/*
 * Rebuilds the test points of a static test for a new number of weighings and saves it. The test
 * is identified by stage, lane and conveyor from the request, then loaded together with the method
 * selection. The method selection's legal service flags, MID and tolerance name go to the test
 * along with the load series, device settings, tolerance and indication services. Each step runs
 * only when the previous one succeeded, and the test is saved only after its test points were
 * rebuilt without error.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetNumberOfTestPoints
{
    public class SetSEOINumberOfTestPointsCommandHandler : IRequestHandler<SetSEOINumberOfTestPointsCommand, Result<Unit, IValidationState>>
    {
        private ISEOITestRepository _sEOITestRepository;
        private ITestLoadSeriesService _testLoadSeriesService;
        private IDeviceSettingsService _deviceSettingsService;
        private IMethodSelectionRepository _methodSelectionRepository;
        private IAwiccStaticToleranceService _toleranceService;
        private IAWIIndicationService _indicationsService;

        /// <summary>
        /// Every dependency is null-checked here; the four domain services are only passed through
        /// to RecreateTestPoints, and the handler calls just the two repositories itself.
        /// </summary>
        public SetSEOINumberOfTestPointsCommandHandler(ISEOITestRepository sEOITestRepository,
                                                        ITestLoadSeriesService testLoadSeriesService,
                                                        IDeviceSettingsService deviceSettingsService,
                                                        IMethodSelectionRepository methodSelectionRepository,
                                                        IAwiccStaticToleranceService toleranceService,
                                                        IAWIIndicationService indicationService)
        {
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _testLoadSeriesService = testLoadSeriesService ?? throw new ArgumentNullException(nameof(testLoadSeriesService));
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
            _indicationsService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetSEOINumberOfTestPointsCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The raw request stage goes straight to StaticTestId.Create without a separate
            // CertificateStage step.
            return StaticTestId.Create(request.State.Stage, request.State.LaneNumber, request.State.ConveyorNumber)
                .Bind(testId => _sEOITestRepository.GetAsync(testId, cancellationToken)
                    .Bind(test => _methodSelectionRepository.GetAsync(cancellationToken)
                        .Bind(methodSelection => test.RecreateTestPoints(request.NumberOfWeighings,
                                                                        testId.ConveyorNumber,
                                                                        methodSelection.LegalServices.Value.LegalCertification,
                                                                        methodSelection.LegalServices.Value.LegalVerification,
                                                                        methodSelection.MID,
                                                                        _testLoadSeriesService,
                                                                        _deviceSettingsService,
                                                                        methodSelection.TolerancesToApply.Value.ToAwiccTolerance().Name,
                                                                        _toleranceService,
                                                                        _indicationsService)
                                             .Check(_ => _sEOITestRepository.AddOrUpdateElementAsync(test, cancellationToken)))));
        }
    }
}
