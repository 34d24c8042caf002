/*
 * Answers the available-weight-sets query by delegating entirely to the injected service, which
 * returns all weight sets as DTOs or a validation state. The handler reads nothing from the
 * request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Services.WeightSets;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Queries.Handlers
{
    public class GetAvailableWeightSetsQueryHandler : IRequestHandler<GetAvailableWeightSetsQuery, Result<WeightSetDto[], IValidationState>>
    {
        private readonly IAvailableWeightSetsService _getAvailableWeightSetsService;

        public GetAvailableWeightSetsQueryHandler(IAvailableWeightSetsService getAvailableWeightSetsService)
        {
            _getAvailableWeightSetsService = getAvailableWeightSetsService ?? throw new ArgumentNullException(nameof(getAvailableWeightSetsService));
        }

        /// <summary>
        /// The cancellation token is passed straight through, and ConfigureAwait(true) resumes on
        /// the captured context after the service call completes.
        /// </summary>
        public async Task<Result<WeightSetDto[], IValidationState>> Handle(GetAvailableWeightSetsQuery request, CancellationToken cancellationToken) =>
            await _getAvailableWeightSetsService.GetAllWeightSets(cancellationToken).ConfigureAwait(true);
    }
}
