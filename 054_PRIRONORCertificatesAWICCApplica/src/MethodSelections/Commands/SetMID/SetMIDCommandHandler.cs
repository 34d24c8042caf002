using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetMID
{
    /// <summary>
    /// Sets the MID on the stored method selection and saves it; only success or the validation
    /// errors are returned, no data.
    /// </summary>
    public class SetMIDCommandHandler : IRequestHandler<SetMIDCommand, Result<Unit, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;

        public SetMIDCommandHandler(IMethodSelectionRepository methodSelectionRepository)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetMIDCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The save runs only if SetMID succeeded, so an invalid MID leaves the stored
            // selection untouched.
            return await _methodSelectionRepository.GetAsync(cancellationToken)
                .Check(methods => methods.SetMID(request.MID))
                .Check(methods => _methodSelectionRepository.AddOrUpdateAsync(methods, cancellationToken, true, false))
                .AsUnit()
                .ConfigureAwait(false);

        }
    }
}
