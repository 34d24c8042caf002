/*
 * Answers a GetPerformedActionDatesQuery by loading the domain PerformedActionDates through the
 * repository and mapping it to PerformedActionsDatesDto. The query object itself is never read,
 * because GetAsync takes only the cancellation token. A failed repository result skips the mapping
 * and reaches the caller with its IValidationState intact.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates
{
    public class GetPerformedActionDatesHandler : IRequestHandler<GetPerformedActionDatesQuery, Result<PerformedActionsDatesDto, IValidationState>>
    {
        private readonly IPerformedActionDatesRepository _performedActionDatesRepository;
        private readonly ITypeMapper _typeMapper;

        public GetPerformedActionDatesHandler(IPerformedActionDatesRepository performedActionDatesRepository, ITypeMapper typeMapper)
        {
            // Null dependencies are rejected here, so a missing registration fails when the
            // handler is built rather than on its first query.
            _performedActionDatesRepository = performedActionDatesRepository ?? throw new ArgumentNullException(nameof(performedActionDatesRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<PerformedActionsDatesDto, IValidationState>> Handle(GetPerformedActionDatesQuery request, CancellationToken cancellationToken)
        {
            // Map applies the mapper only to a successful result. ConfigureAwait(false) lets the
            // continuation run without the captured context.
            return await _performedActionDatesRepository.GetAsync(cancellationToken)
                .Map(dObj => _typeMapper.Map<Domain.Context.CertificatesSummary.Aggregates.PerformedActionDates, PerformedActionsDatesDto>(dObj)).ConfigureAwait(false);
        }
    }
}
