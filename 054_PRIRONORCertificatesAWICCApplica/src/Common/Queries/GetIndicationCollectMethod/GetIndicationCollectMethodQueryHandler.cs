/*
 * Returns the indication collect method held in the test methods of the stored method selection.
 * Handle awaits the repository's Result and uses Tap, which runs its action only on success, to
 * copy the value out into a local variable.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetIndicationCollectMethod
{
    public class GetIndicationCollectMethodQueryHandler : IRequestHandler<GetIndicationCollectMethodQuery, IndicationCollectMethod>
    {
        private IMethodSelectionRepository _methodSelectionRepository;

        public GetIndicationCollectMethodQueryHandler(IMethodSelectionRepository methodSelectionRepository)
        {
            _methodSelectionRepository = methodSelectionRepository
                ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public async Task<IndicationCollectMethod> Handle(GetIndicationCollectMethodQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // Stays null when the repository result is a failure, so callers get null instead of
            // the failure details and must check for it.
            IndicationCollectMethod result = null;
            await _methodSelectionRepository.GetAsync(cancellationToken)
                                            .Tap(ms => result = ms.TestMethods.IndicationCollectMethod.Value)
                                            .ConfigureAwait(false);

            return result;
        }
    }
}
