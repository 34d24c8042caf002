/*
 * Handles the command that records a lane and conveyor's global correction factor as left, with
 * the same Unit-or-validation-state result as the as-found handler. It builds the identity and
 * loads the correction factor first. It then reads the current stage and the device read model
 * through two separate calls on the certificate read-model repository, applies the update and
 * saves the factor. Every step is chained with Bind, so a failure at any point skips the rest and
 * is returned; if the factor can't be loaded, neither the stage nor the device is queried.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsLeft
{
    /// <summary>
    /// Представляет обработчик команды обновления глобального корректирующего коэффициента как оставленного.
    /// </summary>
    public class UpdateGlobalCorrectionFactorAsLeftCommandHandler
        : IRequestHandler<UpdateGlobalCorrectionFactorAsLeftCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Репозиторий корректирующих коэффициентов.
        /// </summary>
        private readonly ICorrectionFactorRepository _correctionFactorRepository;

        /// <summary>
        /// Репозиторий аттестации.
        /// </summary>
        private readonly ICertificateReadModelRepository _certificateRepository;

        /// <summary>
        /// Инициализация обработчика команд обновления глобального корректирующего коэффициента как оставленного.
        /// </summary>
        public UpdateGlobalCorrectionFactorAsLeftCommandHandler(ICorrectionFactorRepository correctionFactorRepository,
            ICertificateReadModelRepository certificateRepository)
        {
            // Null dependencies throw here, so Handle can use both fields without checks.
            _correctionFactorRepository = correctionFactorRepository
                ?? throw new System.ArgumentNullException(nameof(correctionFactorRepository));
            _certificateRepository = certificateRepository
                ?? throw new System.ArgumentNullException(nameof(certificateRepository));
        }

        /// <summary>
        /// A null request throws before any Result is built, and every later failure is carried as
        /// a validation state. ConfigureAwait(false) on both awaits means continuations do not
        /// resume on a captured synchronization context.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(UpdateGlobalCorrectionFactorAsLeftCommand request, CancellationToken cancellationToken)
            => await ValidationStateBuilder
                .Pure(request ?? throw new System.ArgumentNullException(nameof(request)))
                .Bind(a => PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects.CorrectionFactorIdentity.Create(request.LaneNumber, request.ConveyorNumber))
                .Bind(async id => await
                          _correctionFactorRepository
                              .GetAsync(id, cancellationToken)
                              .Bind(async cf =>
                                        await _certificateRepository
                                                  .GetCurrentStage(cancellationToken)
                                                  .Bind(async stage => await
                                                                _certificateRepository
                                                                    .GetDeviceReadModel(cancellationToken)
                                                                    .Bind(device =>
                                                                    {
                                                                        // This runs only after the factor, the stage and the
                                                                        // device have all loaded successfully. The arguments
                                                                        // are the global factor, then the stage, then the
                                                                        // device's factor type.
                                                                        var result = cf.UpdateGlobalCorrectionFactorAsLeft(request.GlobalCorrectionFactor,
                                                                            stage,
                                                                            device.CorrectionFactorType);

                                                                        // The update's result value is ignored and cf itself
                                                                        // is saved, so the factor object changed by the call
                                                                        // above is written only when that call succeeded. On
                                                                        // failure its validation state is returned and the
                                                                        // repository is not touched.
                                                                        return result.Bind(async _ => await _correctionFactorRepository
                                                                                    .AddOrUpdateElementAsync(cf,
                                                                                         cancellationToken,
                                                                                         true));
                                                                    }))).ConfigureAwait(false))
                .ConfigureAwait(false);
    }
}
