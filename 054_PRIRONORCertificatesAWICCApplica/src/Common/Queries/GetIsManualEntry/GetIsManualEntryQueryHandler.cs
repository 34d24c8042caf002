using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetIsManualEntry
{
    /// <summary>
    /// Tells whether a given test's indications are entered by hand, based on the stored collection
    /// method.
    /// </summary>
    public class GetIsManualEntryQueryHandler : IRequestHandler<GetIsManualEntryQuery, bool>
    {
        private IMethodSelectionReadModelRepository _methodSelectionRepository;

        public GetIsManualEntryQueryHandler(IMethodSelectionReadModelRepository methodSelectionRepository)
        {
            _methodSelectionRepository = methodSelectionRepository
                                      ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        /// <summary>
        /// Handles query to determine whether the indicated test is collected manually.
        /// </summary>
        /// <param name="request">The request containing the test name.</param>
        /// <param name="cancellationToken">The query's cancellation token.</param>
        /// <returns>A value indicating whether the test is collected manually.</returns>
        public async Task<bool> Handle(GetIsManualEntryQuery request, CancellationToken cancellationToken)
        {
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // The read model is used without a null check, so the repository has to return one.
            var testMethodsReadModel = await _methodSelectionRepository.GetTestMethodsReadModelAsync(cancellationToken)
                                                                       .ConfigureAwait(false);

            // The decision is made by IndicationCollectMethod for this test name, so it must
            // accept whatever test names callers send.
            return IndicationCollectMethod.IsManualEntryEnabled(testMethodsReadModel.IndicationCollectMethod,
                                                                request.TestName);
        }
    }
}
