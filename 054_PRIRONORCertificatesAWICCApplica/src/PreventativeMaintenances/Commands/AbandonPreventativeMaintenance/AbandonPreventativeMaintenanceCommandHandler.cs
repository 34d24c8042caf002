/*
 * Handles the abandon command by removing the stored preventative maintenance through the
 * repository. The command carries no data, so the handler takes no input from it apart from the
 * null check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.AbandonPreventativeMaintenance;

public sealed class AbandonPreventativeMaintenanceCommandHandler : IRequestHandler<AbandonPreventativeMaintenanceCommand, Result<Unit, IValidationState>>
{
    private readonly IPreventativeMaintenanceRepository _repository;
    
    public AbandonPreventativeMaintenanceCommandHandler(
        IPreventativeMaintenanceRepository repository)
    {
        // The constructor fails at once on a missing repository, so Handle can rely on the field
        // being set.
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(AbandonPreventativeMaintenanceCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // The chain starts from ValidationStateBuilder.Pure(); Tap calls RemoveAsync only when
        // that result is a success and then passes the same result through unchanged, so the
        // caller receives Unit or the starting failure state.
        return await ValidationStateBuilder.Pure()
            .Tap(() => _repository.RemoveAsync(cancellationToken))
            .ConfigureAwait(false);
    }
}
