/*
 * Records the weighing indications carried by a test order onto a static eccentricity test and
 * saves that test. The records are mapped into candidates, then the current certificate stage,
 * lane number and conveyor number form the test id. The test and the method selection are loaded
 * in turn, and each step runs only when the one before succeeded. A found test gets its
 * indications set against the selected tolerances, is saved whatever that outcome was, and that
 * outcome is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetLMDCData
{
    public class SetStaticEccentricityLMDCCommandHandler : IRequestHandler<SetStaticEccentricityLMDCCommand, Result<Unit, IValidationState>>
    {
        private IStaticEccentricityRepository _staticEccentricityRepository;
        private ICertificateRepository _certificatesInitializationRepository;
        private ITypeMapper _typeMapper;
        private IStaticEccentricityCalculationService _staticEccentricityCalculationService;
        private IMethodSelectionRepository _methodSelectionRepository;

        /// <summary>
        /// Every dependency is checked for null here, so Handle can use the fields without further
        /// checks.
        /// </summary>
        public SetStaticEccentricityLMDCCommandHandler(
            IStaticEccentricityRepository staticEccentricityRepository,
            ITypeMapper typeMapper,
            ICertificateRepository certificatesInitializationRepository,
            IStaticEccentricityCalculationService staticEccentricityCalculationService,
            IMethodSelectionRepository methodSelectionRepository
            )
        {
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _staticEccentricityCalculationService = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetStaticEccentricityLMDCCommand request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // When TestOrder or TestExecution is null, the null-conditional operators yield null,
            // and that null is what gets passed to the mapper.
            var indicationsToPass = request.TestOrder?.AWITestOrderResponse.Test.TestExecution?.WeighingIndicationRecords;
            IEnumerable<LMDCIndicationCandidate> indicationsCandidate =
                _typeMapper
                .Map<IEnumerable<PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC.WeighingIndicationRecordDto>,
                    IEnumerable<LMDCIndicationCandidate>>(indicationsToPass);

            // The task is not awaited here; the Bind below continues from it, and the chain stops
            // with that failure if loading the certificate fails.
            var certificate = _certificatesInitializationRepository.GetAsync(cancellationToken);

            // The test id depends on the certificate's current stage as well as on the lane and
            // conveyor numbers. AsUnit turns the whole chain into the handler's Unit-valued
            // result.
            return ValidationStateBuilder.AsUnit(certificate.Bind(cert => StaticTestId.Create(cert.Stages.Current, request.LaneNumber, request.ConveyorNumber))
            .Bind(testId => 
                _staticEccentricityRepository.GetStaticEccentricityAsync(testId, cancellationToken)
                .Bind(maybe => _methodSelectionRepository.GetAsync(cancellationToken).Bind(methodSelection =>  maybe.Match(

                        test => test.SetLMDCIndications(indicationsCandidate, methodSelection.TolerancesToApply.Value.ToAwiccTolerance(), _staticEccentricityCalculationService)
                                    .Finally(async result =>
                                    {
                                        // Unlike a Bind, Finally runs this block whether setting
                                        // the indications succeeded or failed, so the test is
                                        // saved even when the indications were rejected.
                                        // SendTestToAWI is called before the save so its effect is
                                        // part of what gets stored.
                                        test.SendTestToAWI(false);
                                        await _staticEccentricityRepository.AddOrUpdateAndDispatchAsync(test, cancellationToken).ConfigureAwait(false);
                                        // Returning the original result keeps a rejection visible
                                        // to the caller after the save has already run.
                                        return result;
                                    }),

                        () => Task.FromResult(ValidationStateBuilder.Zero())    //Nothing to change.
                    )))));
        }
    }
}
