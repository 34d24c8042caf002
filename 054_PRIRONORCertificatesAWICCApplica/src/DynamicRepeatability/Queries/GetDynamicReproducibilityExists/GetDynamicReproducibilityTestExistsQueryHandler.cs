/*
 * Answers whether a dynamic reproducibility test exists for the stage, article, lane and conveyor
 * in the query's TestId. An invalid id returns the failure from CertificateTestId.Create, and
 * otherwise the repository's ExistsAsync result is passed through unchanged.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicReproducibilityExists
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using CSharpFunctionalExtensions;

    using MediatR;

    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public class GetDynamicReproducibilityTestExistsQueryHandler
        : IRequestHandler<GetDynamicReproducibilityTestExistsQuery, Result<bool, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityRepository;

        public GetDynamicReproducibilityTestExistsQueryHandler(IDynamicReproducibilityTestRepository reproducibilityRepository)
        {
            this._reproducibilityRepository = reproducibilityRepository ?? throw new ArgumentNullException(nameof(reproducibilityRepository));
        }

        public Task<Result<bool, IValidationState>> Handle(GetDynamicReproducibilityTestExistsQuery request, CancellationToken cancellationToken)
        {
            // A null request throws rather than producing a failed Result.
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The id is rebuilt through Create so its parts are validated before the repository is
            // queried.
            return CertificateTestId.Create(request.TestId.Stage, request.TestId.ArticleId, request.TestId.LaneNumber, request.TestId.ConveyorNumber)
                .Bind(testId => this._reproducibilityRepository.ExistsAsync(testId, cancellationToken));
        }
    }
}
