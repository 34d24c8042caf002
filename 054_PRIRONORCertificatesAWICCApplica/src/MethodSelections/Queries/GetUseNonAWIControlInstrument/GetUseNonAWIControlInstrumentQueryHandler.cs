/*
 * Answers whether a non-AWI control instrument is in use. It reads that single flag from the test
 * methods read model instead of loading the full aggregate, and returns a plain bool rather than a
 * Result.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetUseNonAWIControlInstrument
{
    public class GetUseNonAWIControlInstrumentQueryHandler : IRequestHandler<GetUseNonAWIControlInstrumentQuery, bool>
    {
        private IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        public GetUseNonAWIControlInstrumentQueryHandler(IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public async Task<bool> Handle(GetUseNonAWIControlInstrumentQuery request, CancellationToken cancellationToken)
        {
            // ConfigureAwait(false) lets the continuation run without the captured context. The
            // request argument is never read.
            return (await _methodSelectionReadModelRepository
                .GetTestMethodsReadModelAsync(cancellationToken)
                .ConfigureAwait(false))
                .UseNonAWIControlInstrument;
        }
    }
}
