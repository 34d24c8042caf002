/*
 * Handles the command that records a lane and conveyor's global correction factor as found, and
 * returns either Unit or a validation state instead of throwing for business failures. It builds
 * the factor identity from the command and loads the certificate read model once, which supplies
 * both the device's correction factor type and the current stage. It then loads the correction
 * factor, applies the update and saves it. Each step is chained with Bind, so the first failed
 * Result ends the chain and becomes the handler's result, and nothing is saved unless every
 * earlier step succeeded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsFound
{
    /// <summary>
    /// Представляет обработчик команды обновления глобального корректирующего коэффициента как найденного.
    /// </summary>
    public class UpdateGlobalCorrectionFactorAsFoundCommandHandler
        : IRequestHandler<UpdateGlobalCorrectionFactorAsFoundCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Репозиторий корректирующих коэффициентов.
        /// </summary>
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        /// <summary>
        /// Репозиторий аттестации.
        /// </summary>
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;

        /// <summary>
        /// Инициализация обработчика команд обновления глобального корректирующего коэффициента.
        /// </summary>
        public UpdateGlobalCorrectionFactorAsFoundCommandHandler(ICorrectionFactorRepository correctionFactorRepository,
            ICertificateReadModelRepository certificateReadModelRepository)
        {
            // Both repositories are required, so a null here throws at construction rather than
            // later inside Handle.
            _correctionFactorRepository = correctionFactorRepository
                ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
            _certificateReadModelRepository = certificateReadModelRepository
                ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
        }


        /// <summary>
        /// A null request throws ArgumentNullException at once instead of becoming a failed Result.
        /// The identity is built from request.LaneNumber and request.ConveyorNumber, not from the
        /// lambda's argument. Check runs UpdateGlobalCorrectionFactorAsFound only for its success
        /// or failure and passes the same loaded factor on, so AddOrUpdateElementAsync stores that
        /// mutated object. If the update fails, its validation state is returned and nothing is
        /// written.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(UpdateGlobalCorrectionFactorAsFoundCommand request,
            CancellationToken cancellationToken)
            => await ValidationStateBuilder
                .Pure(request ?? throw new System.ArgumentNullException(nameof(request)))
                .Bind(a => PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects.CorrectionFactorIdentity.Create(request.LaneNumber, request.ConveyorNumber))
                .Bind(async id => await _certificateReadModelRepository
                                            .GetCertificateReadModel(cancellationToken)
                                            .Bind(async cert => await
                                                          _correctionFactorRepository
                                                                 .GetAsync(id, cancellationToken)
                                                                 .Check(cf =>
                                                                    cf.UpdateGlobalCorrectionFactorAsFound(
                                                                      request.GlobalCorrectionFactor,
                                                                      cert.Device.CorrectionFactorType,
                                                                      cert.CurrentStage)
                                                                  ).Bind(async a => await
                                                                                   _correctionFactorRepository
                                                                                            .AddOrUpdateElementAsync(a,
                                                                                                cancellationToken,
                                                                                                true)))
                                                                                    .ConfigureAwait(false))
                .ConfigureAwait(false);
    }
}
