/*
 * Answers the readability query by returning the readability the caller supplies. No repository is
 * read: the unit of work is opened and disposed around building the result, and the value is
 * returned as an already completed task.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection.Handlers
{
    using DDD.Core.Infrastructure;
    using MediatR;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class GetExternalScaleRepeatabilityTestReadabilityQueryHandler : IRequestHandler<GetExternalScaleRepeatabilityTestReadabilityQuery, ExternalScaleRepeatabilityTestReadability>
    {
        private readonly IUoWManager _uowManager;

        public GetExternalScaleRepeatabilityTestReadabilityQueryHandler(IUoWManager uowManager)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
        }

        public Task<ExternalScaleRepeatabilityTestReadability> Handle(GetExternalScaleRepeatabilityTestReadabilityQuery request, CancellationToken cancellationToken)
        {
            // A null request is rejected with ArgumentNullException before any unit of work is
            // created.
            if (request is null) throw new ArgumentNullException(nameof(request));
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                var result = new ExternalScaleRepeatabilityTestReadability { Readability = request.CurrentReadability };
                return Task.FromResult(result);
            }

        }
    }
}
