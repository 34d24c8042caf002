/*
 * Creates or refreshes the correction factor for one lane and conveyor as a chain of validation
 * results. It builds the identity from the command, then reads the device read model and looks up
 * any existing correction factor. If none is stored, it creates one from the command's numbers,
 * the device's correction factor type and the request's stage. It then sets the global recommended
 * value through the calculations service and saves the aggregate. The first failing step ends the
 * chain, and its validation state is what the caller gets back.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.CreateCorrectionFactor
{
    public class CreateCorrectionFactorCommandHandler : IRequestHandler<CreateCorrectionFactorCommand, Result<Unit, IValidationState>>
    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;
        private readonly ICorrectionFactorCalculationsService _correctionFactorCalculationsService;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;

        /// <summary>
        /// A missing dependency throws here, when the handler is built, so Handle never has to deal
        /// with a null collaborator.
        /// </summary>
        public CreateCorrectionFactorCommandHandler(ICorrectionFactorRepository correctionFactorRepository,
                                                 ICertificateReadModelRepository certificateReadModelRepository,
                                                 ICorrectionFactorCalculationsService correctionFactorCalculationsService)
        {
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
            _correctionFactorCalculationsService = correctionFactorCalculationsService ?? throw new ArgumentNullException(nameof(correctionFactorCalculationsService));
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateCorrectionFactorCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a validation failure. Each Bind, Tap and
            // Check runs only after the step before it succeeded, so an invalid lane or conveyor
            // number returns before either repository is called. BindIf creates a new aggregate
            // only when GetAsync yields null, and otherwise passes the stored one on. Check saves
            // the aggregate but keeps it as the value. AsUnit then turns the final value into Unit
            // for the handler's return type.
            return await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                    .Bind(_ => CorrectionFactorIdentity.Create(request!.CorrectionFactor!.LaneNumber, request!.CorrectionFactor!.ConveyorNumber))
                    .Bind(id => _certificateReadModelRepository.GetDeviceReadModel(cancellationToken)
                        .Bind(device => _correctionFactorRepository
                            .GetAsync(id, cancellationToken)
                                .BindIf(cap => cap == null, _ => CorrectionFactor.Create(CreateCorrectionFactorCandidate(request), device.CorrectionFactorType, request.Stage)))
                        .Tap(cf => cf.SetGlobalRecommendedCorrectionFactor(_correctionFactorCalculationsService, cancellationToken))
                        .Check(cf => _correctionFactorRepository.AddOrUpdateElementAsync(cf, cancellationToken))))
                 .ConfigureAwait(false);
        }

        /// <summary>
        /// The candidate carries only the lane and conveyor numbers. The device's correction factor
        /// type and the stage go straight to CorrectionFactor.Create.
        /// </summary>
        private static CorrectionFactorCandidate CreateCorrectionFactorCandidate(CreateCorrectionFactorCommand request)
        {
            return new CorrectionFactorCandidate
            {
                LaneNumber = request.CorrectionFactor!.LaneNumber,
                ConveyorNumber = request.CorrectionFactor!.ConveyorNumber
            };
        }
    }
}
