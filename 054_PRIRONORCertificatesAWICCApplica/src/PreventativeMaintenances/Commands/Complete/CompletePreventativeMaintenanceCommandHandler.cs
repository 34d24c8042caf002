/*
 * Completes a preventative maintenance from the command's DTO. The DTO is mapped to a candidate,
 * the stored maintenance is loaded, and then either the existing one takes the candidate's answers
 * or a new one is created from the candidate and marked completed. The result is saved with
 * AddOrUpdateAsync and reduced to Unit. Any failing step short-circuits the chain, so nothing is
 * saved after a failure.
 */
using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using Task = System.Threading.Tasks.Task;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.Complete;

public class CompletePreventativeMaintenanceCommandHandler : IRequestHandler<CompletePreventativeMaintenanceCommand, Result<Unit, IValidationState>>
{
    private IPreventativeMaintenanceRepository _prevevnativeMaintenanceRepository;
    private ITypeMapper _typeMapper;

    public CompletePreventativeMaintenanceCommandHandler(IPreventativeMaintenanceRepository preventativeMaintenanceRepository, ITypeMapper typeMapper)
    {
        this._prevevnativeMaintenanceRepository = preventativeMaintenanceRepository ?? throw new ArgumentNullException(nameof(preventativeMaintenanceRepository));
        this._typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
    }

    public System.Threading.Tasks.Task<Result<Unit, IValidationState>> Handle(CompletePreventativeMaintenanceCommand request, CancellationToken cancellationToken)
    {
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Mapping happens before the repository is read, so the candidate serves both the update
        // branch and the create branch.
        var candidate = _typeMapper.Map<PreventativeMaintenanceDto, PreventativeMaintenanceCandidate>(request.Dto);

        return _prevevnativeMaintenanceRepository
            .GetAsync(cancellationToken)
            .CheckIf(pm => pm is not null, pm => pm.UpdateAnswers(candidate))
            .BindIf(pm => pm is null, _ => PreventativeMaintenance.Create(candidate)
                .Check(pm => pm.SetCompleted()))
            .Check(pm => _prevevnativeMaintenanceRepository.AddOrUpdateAsync(pm, cancellationToken))
            .AsUnit();
    }
}
