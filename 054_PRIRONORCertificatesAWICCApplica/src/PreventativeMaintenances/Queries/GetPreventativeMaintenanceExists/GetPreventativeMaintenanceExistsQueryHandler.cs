/*
 * Answers the exists query by asking the repository and collapsing its Result to a plain boolean,
 * so a failed Result reaches callers as false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenanceExists
{
    public sealed class GetPreventativeMaintenanceExistsQueryHandler : IRequestHandler<GetPreventativeMaintenanceExistsQuery, bool>
    {
        private readonly IPreventativeMaintenanceRepository _repository;

        public GetPreventativeMaintenanceExistsQueryHandler(IPreventativeMaintenanceRepository repository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        }

        public async Task<bool> Handle(GetPreventativeMaintenanceExistsQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Finally runs on success and failure alike. The answer is true only when the check
            // succeeded and reported true, so a failed repository Result reads as no record
            // instead of an error.
            return await _repository.ExistsAsync(cancellationToken)
                .Finally(result => result.IsSuccess && result.Value)
                .ConfigureAwait(false);
        }
    }
}
