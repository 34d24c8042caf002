/*
 * Applies an audited change to one indication value of a load calibration test and returns the
 * changed indication with its range-switch state. Handle loads the calibration by the article id
 * in the request state. It then asks the calibration to set the value inside an audited rounding
 * context built with the indication service, and maps the changed indication and the two
 * readability flags into the result DTO. After a successful mapping, audit events are attached
 * using the configured indication collect method. The outcome and the calibration then go to the
 * repository's TryAddOrUpdateElementOrDispatchEventsAsync in a Finally step.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Mappings;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetAuditedIndication;

public sealed class SetAuditedIndicationCommandHandler : IRequestHandler<SetAuditedIndicationCommand, Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>>
{
    private readonly ITestLoadCalibrationRepository _repository;
    private readonly IMethodSelectionRepository _methodSelectionRepository;
    private readonly IAwiccIndicationService _indications;
    private readonly AwiccIndicationMappings _indicationMappings;

    public SetAuditedIndicationCommandHandler(ITestLoadCalibrationRepository repository,
        IMethodSelectionRepository methodSelectionRepository,
        IAwiccIndicationService indications,
        AwiccIndicationMappings indicationMappings)
    {
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        _indications = indications ?? throw new ArgumentNullException(nameof(indications));
        _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
    }

    public Task<Result<TestLoadCalibrationIndicationConfirmResultDto, IValidationState>> Handle(SetAuditedIndicationCommand request,
        CancellationToken cancellationToken)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Finally sits inside the Bind on the loaded calibration, so it runs whether setting,
        // mapping or auditing succeeded or failed, but it is skipped when no calibration is found.
        // The Check step only adds audit events and keeps the DTO as the result value, though a
        // failed method-selection lookup still fails the chain.
        return _repository.GetAsync(request.State.ArticleId, cancellationToken)
            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
            .Bind(calibration => calibration.SetIndicationValue(new AuditedRoundingValueChangeContext(
                        new RoundingValueChangeContext(request.Id, request.Value, request.RangeId, _indications),
                        request.AuditReason))
                .Bind(messages =>
                {
                    // This reads the indication after SetIndicationValue has succeeded for the
                    // same id. First throws, rather than returning a failed result, if no
                    // indication matches.
                    var indication = calibration.Indications.First(x => x.Id.Id == request.Id);
                    // The messages from SetIndicationValue pass unchanged into the DTO, next to
                    // the readability flags from the range-switch state for the conveyor number in
                    // the request state.
                    return _indicationMappings.MapRangeSwitchState(indication, request.State.ConveyorNumber, cancellationToken)
                        .Map(state => new TestLoadCalibrationIndicationConfirmResultDto(
                            indication.Id.Id,
                            indication.Value,
                            indication.Position,
                            indication.Confirmed,
                            indication.Timestamp,
                            state.CanUseNextRangeReadability,
                            state.CanUsePreviousRangeReadability,
                            messages));
                })
                .Check(_ => _methodSelectionRepository.GetAsync(cancellationToken).Tap(methods => calibration.WithAuditEventsInTestLoadCalibrationContext(request.State.ArticleId, methods.TestMethods.IndicationCollectMethod.Value)).AsUnit())
                .Finally(result => _repository.TryAddOrUpdateElementOrDispatchEventsAsync(result, calibration, cancellationToken)));
    }
}
