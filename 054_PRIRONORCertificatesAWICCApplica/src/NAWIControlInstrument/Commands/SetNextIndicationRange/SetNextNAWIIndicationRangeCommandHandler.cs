/*
 * Moves the stored NAWI control-instrument pre-test on to the indication range named by the
 * command. Handle loads the pre-test from the repository and turns a missing test into a not-found
 * validation error. It then asks the test to set its next range from the request's indication id,
 * using the injected indication service, and saves the test. A failure at any step stops the chain
 * and is returned as the result, and success yields only Unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNextIndicationRange;

public class SetNextNAWIIndicationRangeCommandHandler
    : IRequestHandler<SetNextNAWIIndicationRangeCommand, Result<Unit, IValidationState>>
{
    private readonly INAWIControlInstrumentPreTestRepository _nAWIPreTestRepository;
    private readonly INAWIIndicationService _indicationService;

    /// <summary>
    /// Both dependencies are checked once here, so a missing registration fails at construction
    /// instead of during Handle.
    /// </summary>
    public SetNextNAWIIndicationRangeCommandHandler(
        INAWIControlInstrumentPreTestRepository nAWIPreTestRepository,
        INAWIIndicationService indicationService)
    {
        _nAWIPreTestRepository =
            nAWIPreTestRepository ?? throw new ArgumentNullException(nameof(nAWIPreTestRepository));

        _indicationService =
            indicationService
            ?? throw new ArgumentNullException(nameof(indicationService));
    }

    public Task<Result<Unit, IValidationState>> Handle(
        SetNextNAWIIndicationRangeCommand request,
        CancellationToken cancellationToken)
    {
        // A null request throws rather than becoming a validation error.
        return ValidationStateBuilder
            .Pure(request ?? throw new ArgumentNullException(nameof(request)))
            .Bind(testId => ValidationStateBuilder.AsUnit<NAWIControlInstrumentPreTest>
                (
                        _nAWIPreTestRepository.GetAsync(cancellationToken)
                        .Ensure(test => test != null, _ => ValidationStateBuilder.Zero()
                            .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(NAWIControlInstrumentPreTest), string.Empty)).Error)
                        .Check(test => test.SetNextIndicationRange(request.IndicationId, _indicationService))
                    .Check(test => _nAWIPreTestRepository.AddOrUpdateAsync(test, cancellationToken, true, false)))
            );
    }
}
