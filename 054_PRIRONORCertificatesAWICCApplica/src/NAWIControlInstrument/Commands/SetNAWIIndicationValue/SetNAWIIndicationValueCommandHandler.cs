/*
 * Sets one indication value on the NAWI control instrument pre-test and saves it, returning a
 * Result that carries validation errors rather than throwing for expected failures. The chain
 * wraps the request, loads the pre-test from the repository, and fails with an element-not-found
 * error when none exists. It then applies the value through the aggregate, using the indication
 * service, and persists it. Each step runs only if the previous one succeeded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;
using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;
using static CSharpFunctionalExtensions.AsyncResultExtensionsRightOperand;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWIIndicationValue
{
    public class SetNAWIIndicationValueCommandHandler : IRequestHandler<SetNAWIIndicationValueCommand, Result<Unit, IValidationState>>
    {

        private readonly INAWIControlInstrumentPreTestRepository _nAWIPreTestRepository;
        private readonly INAWIIndicationService _indicationService;

        public SetNAWIIndicationValueCommandHandler(
            INAWIControlInstrumentPreTestRepository dynamicReproducibilityTestRepository,
            INAWIIndicationService indicationService)
        {
            _nAWIPreTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetNAWIIndicationValueCommand request, CancellationToken cancellationToken)
        {
            // A null request throws ArgumentNullException instead of becoming a validation error.
            // Check runs SetValue and the save only for their Result, keeping the pre-test as the
            // carried value. AsUnit then drops it, so callers see only success or the collected
            // errors.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(certId => _nAWIPreTestRepository.GetAsync(cancellationToken))
                .Ensure(c => c != null, _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest), string.Empty)).Error)
                .Check(c => c.SetValue(request.IndicationId, request.Value, _indicationService))
                .Check(c => _nAWIPreTestRepository.AddOrUpdateAsync(c, cancellationToken, true, false))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
