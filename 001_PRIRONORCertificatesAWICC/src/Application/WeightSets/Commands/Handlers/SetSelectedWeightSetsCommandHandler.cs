/*
 * Stores the certificate's selected weight sets and its UseCmv setting. Inside one unit of work it
 * loads the certificate weight sets from the repository as a Result. Only if that load succeeds
 * does it set UseCmv, replace the selection with the command's DTOs mapped to entities, publish a
 * SelectedWeightSetsChangedEvent and accept the changes. A failed load is passed back as its
 * validation state, and none of these steps run.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.WeightSets.Commands.Handlers
{
    public class SetSelectedWeightSetsCommandHandler : IRequestHandler<SetSelectedWeightSetsCommand,
        Result<Unit, IValidationState>>
    {
        private readonly IUoWManager _uowManager;
        private readonly IMediator _mediator;
        private readonly ICertificateWeightSetsRepository _selectedWeightSetsRepository;
        private readonly ITypeMapper<WeightSetDto, WeightSetEntity> _typeMapper;

        public SetSelectedWeightSetsCommandHandler(IUoWManager uowManager, IMediator mediator,
            ICertificateWeightSetsRepository selectedWeightSetsRepository,
            ITypeMapper<WeightSetDto, WeightSetEntity> typeMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _selectedWeightSetsRepository = selectedWeightSetsRepository;
            _typeMapper = typeMapper;
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetSelectedWeightSetsCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws before the unit of work is created.
            if (request == null) throw new ArgumentNullException(nameof(request));

            using (var uow = _uowManager.CreateUnitOfWork())
            {
                // Bind runs the lambda only when the load succeeded. On failure, the load's error
                // becomes the handler's result and the lambda is never called.
                return await (await _selectedWeightSetsRepository
                        .GetCertificateWeightSets(cancellationToken).ConfigureAwait(true))
                    .Bind(async selectedWs =>
                    {
                        await selectedWs.SetUseCmvAsync(request.WeightSets.UseCmv, cancellationToken)
                            .ConfigureAwait(true);

                        // The Select is lazy, so _typeMapper.Map runs only when
                        // SetSelectedWeightSets enumerates the sequence.
                        await selectedWs.SetSelectedWeightSets(
                                request.WeightSets.WeightSets.Select(x => _typeMapper.Map(x)), cancellationToken)
                            .ConfigureAwait(true);
                        // The event carries the command's DTOs, not the mapped entities. It is
                        // published before AcceptChanges, so if a handler throws, the changes are
                        // not accepted.
                        await _mediator.Publish(new SelectedWeightSetsChangedEvent
                        {
                            SelectedWeightSets = request.WeightSets.WeightSets
                        }, cancellationToken).ConfigureAwait(true);


                        await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
                        return ValidationStateBuilder.Pure();
                    }).ConfigureAwait(true);
            }
        }
    }
}
