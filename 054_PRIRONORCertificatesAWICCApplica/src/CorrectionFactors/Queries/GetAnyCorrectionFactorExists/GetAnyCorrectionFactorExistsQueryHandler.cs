/*
 * Answers whether any stored correction factor has at least one indication, as a boolean inside a
 * Result whose error side is a validation state. Handle loads all correction factors through the
 * read-model repository, and Bind runs the check only when that load succeeds.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetAnyCorrectionFactorExists
{
    public class GetAnyCorrectionFactorExistsQueryHandler : IRequestHandler<GetAnyCorrectionFactorExistsQuery, Result<bool, IValidationState>>
    {
        private ICorrectionFactorReadModelRepository _correctionFactorRepository;

        public GetAnyCorrectionFactorExistsQueryHandler(ICorrectionFactorReadModelRepository correctionFactorRepository)
        {
            // A missing repository fails here at construction rather than on the first query.
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
        }

        public async Task<Result<bool, IValidationState>> Handle(GetAnyCorrectionFactorExistsQuery request, CancellationToken cancellationToken)
        {
            return await _correctionFactorRepository.GetAllAsync(cancellationToken)
                .Bind(collection =>
                {
                    // Factors with no indications don't count, and an empty collection gives
                    // false; for example, factors with 0 and 3 indications give true.
                    if (collection.Any(cf => cf.CorrectionFactorIndications.Any()))
                        return ValidationStateBuilder.Pure(true);

                    return ValidationStateBuilder.Pure(false);
                })
                .ConfigureAwait(false);
        }
    }
}
