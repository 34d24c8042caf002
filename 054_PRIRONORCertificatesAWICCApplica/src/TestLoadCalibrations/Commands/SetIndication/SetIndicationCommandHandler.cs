/*
 * Sets the value of one indication in a stored test load calibration and answers with the
 * indication's confirmed state. The handler loads the calibration by article ID, applies the new
 * value through a rounding context that carries the indication service, then reads the changed
 * indication back. It adds range-switch flags for the conveyor and passes the outcome, success or
 * failure, to the repository for persisting or event dispatch.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Mappings;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetIndication
{
    /// <summary>
    /// MediatR handler whose failures come back as an IValidationState rather than as exceptions,
    /// except for null input.
    /// </summary>
    public sealed class SetIndicationCommandHandler
    : IRequestHandler<SetIndicationCommand, Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>>
    {
        
        /// <summary>
        /// Loads the calibration before the change and receives it again afterwards together with
        /// the final result.
        /// </summary>
        private readonly ITestLoadCalibrationRepository _repository;
        
        /// <summary>
        /// Not called directly; it is passed into the rounding context so the calibration can use
        /// it while setting the value.
        /// </summary>
        private readonly IAwiccIndicationService _indications;
        /// <summary>
        /// Builds the range-switch state that supplies the next and previous range readability
        /// flags.
        /// </summary>
        private readonly AwiccIndicationMappings _indicationMappings;

        public SetIndicationCommandHandler(
            ITestLoadCalibrationRepository repository,
            IAwiccIndicationService indications,
            AwiccIndicationMappings indicationMappings)
        {
            // Every dependency is required, so a missing registration fails at construction
            // instead of partway through a command.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _indications = indications ?? throw new ArgumentNullException(nameof(indications));
            _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
        }

        public Task<Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>> Handle(
            SetIndicationCommand request,
            CancellationToken cancellationToken)
        {
            // A null command is a programming error and throws, unlike domain problems, which
            // become failed results.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // When GetAsync returns null, the chain fails with ValidationStateBuilder.Zero().Error
            // and skips the later steps. Finally then hands whatever result was reached, failed or
            // successful, to TryAddOrUpdateElementOrDispatchEventsAsync along with the
            // calibration, and its return value is what the caller receives.
            return _repository.GetAsync(request.State.ArticleId, cancellationToken)
                              .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                              .Bind(
                                  calibration => calibration
                                                 .SetIndicationValue(
                                                     new RoundingValueChangeContext(
                                                         request.Id,
                                                         request.Value,
                                                         request.RangeId,
                                                         _indications))
                                                 .Bind(
                                                     messages =>
                                                     {
                                                         // The indication is read after SetIndicationValue,
                                                         // so the DTO carries updated values. First throws if
                                                         // no indication has Id.Id equal to request.Id.
                                                         var indication = calibration.Indications
                                                                                     .First(x => x.Id.Id == request.Id);

                                                         // Messages from SetIndicationValue are passed
                                                         // through unchanged into the DTO beside the
                                                         // range-switch flags for this conveyor.
                                                         return _indicationMappings
                                                                .MapRangeSwitchState(
                                                                    indication,
                                                                    request.State.ConveyorNumber,
                                                                    cancellationToken)
                                                                .Map(
                                                                    state => new
                                                                    TestLoadCalibrationIndicationConfirmResultDto(
                                                                        indication.Id.Id,
                                                                        indication.Value,
                                                                        indication.Position,
                                                                        indication.Confirmed,
                                                                        indication.Timestamp,
                                                                        state.CanUseNextRangeReadability,
                                                                        state
                                                                            .CanUsePreviousRangeReadability,
                                                                        messages));
                                                     })
                                                 .Finally(
                                                     result => _repository.TryAddOrUpdateElementOrDispatchEventsAsync(
                                                         result,
                                                         calibration,
                                                         cancellationToken)));
        }
    }
}
