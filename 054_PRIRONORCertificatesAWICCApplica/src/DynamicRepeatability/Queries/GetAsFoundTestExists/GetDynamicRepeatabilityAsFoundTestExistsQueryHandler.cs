/*
 * Answers whether an as-found dynamic repeatability test exists for a given article, lane and
 * conveyor, as a MediatR query handler. It builds a test identifier fixed to the AsFound stage
 * from the query's fields, then asks the repository whether a test with that identifier exists.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetAsFoundTestExists
{
    public class GetDynamicRepeatabilityAsFoundTestExistsQueryHandler : IRequestHandler<GetDynamicRepeatabilityAsFoundTestExistsQuery, Result<bool, IValidationState>>
    {
        private readonly IDynamicRepeatabilityTestRepository _repeatabilityRepository;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Both dependencies are required, so a missing one fails at construction instead of on the
        /// first query.
        /// </summary>
        public GetDynamicRepeatabilityAsFoundTestExistsQueryHandler(IDynamicRepeatabilityTestRepository repeatabilityRepository, ITypeMapper typeMapper)
        {
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _repeatabilityRepository = repeatabilityRepository ?? throw new ArgumentNullException(nameof(repeatabilityRepository));
        }

        public Task<Result<bool, IValidationState>> Handle(GetDynamicRepeatabilityAsFoundTestExistsQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The stage is always AsFound here. If CertificateTestId.Create fails validation, Bind
            // skips the repository call and that validation failure becomes the task's result.
            return CertificateTestId.Create(CertificateStage.AsFound, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
                .Bind(testId => _repeatabilityRepository.ExistsAsync(testId, cancellationToken));
        }
    }
}
