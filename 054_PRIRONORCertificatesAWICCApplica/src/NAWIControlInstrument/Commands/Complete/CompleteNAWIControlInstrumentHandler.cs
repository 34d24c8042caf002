/*
 * Completes the NAWI control instrument pre-test that the repository returns and saves it.
 * Failures come back as a validation state, and success carries a Unit value. The repository
 * lookup takes no identifier, and the save runs only after Complete succeeds.
 */
using CSharpFunctionalExtensions;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.Complete
{
    public record CompleteNAWIControlInstrumentHandler : IRequestHandler<CompleteNAWIControlInstrumentCommand, Result<Unit, IValidationState>>
    {
        private readonly INAWIControlInstrumentPreTestRepository _repository;


        public CompleteNAWIControlInstrumentHandler(INAWIControlInstrumentPreTestRepository repository)
        {
            // Rejects a missing repository at construction so Handle never dereferences null.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }


        public async Task<Result<Unit, IValidationState>> Handle(CompleteNAWIControlInstrumentCommand request, CancellationToken cancellationToken)
        {
            // When the repository returns null, CheckIf skips completion and saving and adds no
            // error, unlike the confirm handler.
            return await
                   ValidationStateBuilder.AsUnit<Domain.Context.NAWIControlInstrument.Aggregates.NAWIControlInstrumentPreTest>(
                       ValidationStateBuilder.Pure().Bind(_ => _repository.GetAsync(cancellationToken))
                           .CheckIf(nawi => nawi != null,
                               nawi => nawi.Complete().Check(_ => _repository.AddOrUpdateAsync(nawi, cancellationToken)))
                   ).ConfigureAwait(false);
        }
    }
}
