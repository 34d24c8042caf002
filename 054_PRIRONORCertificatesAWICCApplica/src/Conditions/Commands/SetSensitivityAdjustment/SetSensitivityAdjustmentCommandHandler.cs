/*
 * Handles the command that records a sensitivity adjustment: the incoming DTO is mapped to a
 * candidate, the stored sensitivity-adjusting aggregate is loaded, the candidate is registered on
 * it and the aggregate is saved back. The repository is read once and written once per command,
 * and the whole chain is reduced to a Unit result or its validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetSensitivityAdjustment
{
    public class SetSensitivityAdjustmentCommandHandler :
        IRequestHandler<SetSensitivityAdjustmentCommand, Result<Unit, IValidationState>>
    {
        private readonly ISensitivityAdjustingRepository _repository;
        private readonly ITypeMapper _mapper;

        public SetSensitivityAdjustmentCommandHandler(ISensitivityAdjustingRepository repository, ITypeMapper mapper)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<Unit, IValidationState>> Handle(
            SetSensitivityAdjustmentCommand request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Mapping runs before the repository is touched, so a mapping exception is thrown
            // synchronously from Handle and nothing is loaded or saved.
            SensitivityAdjustingCandidate candidate = _mapper.Map<SensitivityAdjustingDto, SensitivityAdjustingCandidate>(request.Adjustment);

            // An empty Maybe from the repository falls through to ValidationStateBuilder.Zero
            // rather than a stored aggregate. Registration comes before AddOrUpdateAsync, so the
            // aggregate that is saved already carries the candidate.
            return ValidationStateBuilder.AsUnit(_repository.GetAsMaybeAsync(cancellationToken)
                                .Bind(result => result.Match(
                                    adj => ValidationStateBuilder.Pure(adj), 
                                    () => ValidationStateBuilder.Zero<SensitivityAdjusting>()))
                                .Check(adj => adj.RegisterAdjustment(candidate))
                                .Check(adj => _repository.AddOrUpdateAsync(
                                                        entity: adj, 
                                                        cancellationToken))
                                    );
        }
    }
}
