/*
 * Applies the command that stores the additional equipment set. The incoming DTO is mapped to a
 * candidate, and the stored set is loaded. That set is updated from the candidate, or a new set is
 * created from it when none exists, and the result is saved through the repository. Each step runs
 * on a Result chain, so a failure stops the chain before saving, and success is reported as Unit.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Commands.SetAdditionaEquipmentSet;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.SetAdditionaEquipmentSet
{
    public record SetAdditionalEquipmentSetHandler : IRequestHandler<SetAdditionalEquipmentSetCommand, Result<Unit, IValidationState>>
    {
        private readonly IAdditionalEquipmentSetRepository _additionaEquipmentSetRepository;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Both dependencies are required, so a null repository or mapper throws at construction
        /// rather than on the first request.
        /// </summary>
        public SetAdditionalEquipmentSetHandler(IAdditionalEquipmentSetRepository additionaEquipmentSetRepository, ITypeMapper typeMapper) =>
            (_additionaEquipmentSetRepository, _mapper) = (
                       additionaEquipmentSetRepository ?? throw new ArgumentNullException(nameof(additionaEquipmentSetRepository)),
                typeMapper ?? throw new ArgumentNullException(nameof(typeMapper)));


        public async Task<Result<Unit, IValidationState>> Handle(SetAdditionalEquipmentSetCommand request, CancellationToken cancellationToken) =>
                await ValidationStateBuilder.Pure<SetAdditionalEquipmentSetCommand>(request ?? throw new ArgumentNullException(nameof(request)))
                                          .Map(_ => _mapper.Map<AdditionalEquipmentSetDto, AdditionalEquipmentSetCandidate>(request.AdditionalEquipmentSet))
                                          .Bind(async cand => await _additionaEquipmentSetRepository.GetAsync(cancellationToken).CheckIf(eq => eq != null, eq => eq.Update(cand))
                                                                                                   .BindIf(eq => eq == null, _ => AdditionalEquipmentSet.Create(cand)))
                                          .Check(async eq => await _additionaEquipmentSetRepository.AddOrUpdateAsync(eq, cancellationToken, true, false))
                                          .AsUnit().ConfigureAwait(false);
    }
}
