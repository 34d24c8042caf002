/*
 * Returns the indications recorded in a dynamic repeatability test's execution, as a MediatR query
 * handler. The query's id parts (stage, article, lane, conveyor) are validated again through
 * CertificateTestId.Create, and the repository then loads the test. The type mapper turns that
 * aggregate into a DynamicRepeatabilityDto, and only its Execution.Indications collection is
 * returned. A failure from validation or loading passes through unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatabilityIndications
{
    public class
        GetDynamicRepeatabilityIndicationsQueryHandler : IRequestHandler<GetDynamicRepeatabilityIndicationsQuery,
            Result<IReadOnlyCollection<DynamicRepeatabilityIndicationSummaryDto>, IValidationState>>
    {
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityRepository;
        private readonly ITypeMapper _typeMapper;

        public GetDynamicRepeatabilityIndicationsQueryHandler(IDynamicRepeatabilityTestRepository dynamicRepeatabilityRepository, ITypeMapper typeMapper)
        {
            _dynamicRepeatabilityRepository = dynamicRepeatabilityRepository ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public Task<Result<IReadOnlyCollection<DynamicRepeatabilityIndicationSummaryDto>, IValidationState>> Handle(GetDynamicRepeatabilityIndicationsQuery request, CancellationToken cancellationToken)
        {
            // A null request throws rather than becoming a failed Result.
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The request carries the raw id parts rather than a ready CertificateTestId, so they
            // are checked here. Unlike the as-found existence query, any stage may be asked for.
            return CertificateTestId.Create(request.TestId.Stage, request.TestId.ArticleId, request.TestId.LaneNumber, request.TestId.ConveyorNumber)
            .Bind(certId => _dynamicRepeatabilityRepository.GetAsync(certId, cancellationToken))
            .Map(test => {
                // This runs only when loading succeeded, because Map is skipped on failure. The
                // indications returned are whatever the DynamicRepeatabilityTest-to-DTO mapping
                // produces for the execution.
                var dynamicRepeatabilityTest = _typeMapper.Map<DynamicRepeatabilityTest, DynamicRepeatabilityDto>(test);
                return dynamicRepeatabilityTest.Execution.Indications;
            });
        }
    }
}
