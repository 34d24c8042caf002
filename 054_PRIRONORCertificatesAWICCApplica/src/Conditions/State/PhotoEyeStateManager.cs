using MediatR;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State
{
    /// <summary>
    /// Represents an photo eye state administrator.
    /// </summary>
    /// <seealso cref="StateManagerEvaluator{PhotoEyeDto}" />
    public class PhotoEyeStateManager : StateManagerEvaluator<PhotoEyeDto>
    {
        private readonly IMediator _mediator;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotoEyeStateManager"/> class.
        /// </summary>
        /// <param name="mediator">The mediator.</param>
        /// <exception cref="ArgumentNullException"/>
        public PhotoEyeStateManager(IMediator mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        /// <inheritdoc />
        public override async Task<PhotoEyeDto> EvaluateObjectState(PhotoEyeDto dto, CancellationToken cancellationToken = default)
        {
            // A null DTO is rejected here instead of being wrapped in a state, so evaluation
            // always starts from a real object.
            if (dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // The mediator is handed to each PhotoEyeState so the state can send its own requests
            // while it is evaluated; this manager keeps no per-call data and can be reused.
            return await base.EvaluateObjectState(new PhotoEyeState(dto, _mediator), cancellationToken).ConfigureAwait(false);
        }
    }
}
