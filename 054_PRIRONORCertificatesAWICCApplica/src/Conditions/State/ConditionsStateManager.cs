/*
 * Wraps a conditions DTO in a ConditionsState bound to the mediator and lets the base evaluator
 * run it, returning the evaluated DTO to the caller.
 */
using MediatR;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State
{
    public class ConditionsStateManager : StateManagerEvaluator<ConditionsDto>
    {
        private readonly IMediator _mediator;

        public ConditionsStateManager(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public override async Task<ConditionsDto> EvaluateObjectState(ConditionsDto dto, CancellationToken cancellationToken = default(CancellationToken))
        {

            // A null DTO is rejected before any state object is built or any query is sent.
            if (dto == null) throw new ArgumentNullException(nameof(dto));
            return await base.EvaluateObjectState(new ConditionsState(dto, _mediator), cancellationToken).ConfigureAwait(false);
        }
    }
}
