/*
 * Answers whether an as-found dynamic eccentricity test exists for a given article, lane and
 * conveyor. The handler builds a certificate test identifier from the query and asks the
 * repository whether a test with that identifier exists.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using NorreRo.Common.Domain.Common.ValueObjects;

using PRIRONOR.TypeMapping;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetAsFoundTestExists
{
   public class GetDynamicEccentricityAsFoundTestExistsQueryHandler :
      IRequestHandler<GetDynamicEccentricityAsFoundTestExistsQuery, Result<bool, IValidationState>>
   {
      private readonly IDynamicEccentricityTestRepository _testRepository;
      private readonly ITypeMapper _mapper;

      public GetDynamicEccentricityAsFoundTestExistsQueryHandler(IDynamicEccentricityTestRepository testRepository,
                                                                 ITypeMapper typeMapper)
      {
         _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
         _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
      }

      public Task<Result<bool, IValidationState>> Handle(GetDynamicEccentricityAsFoundTestExistsQuery request, CancellationToken cancellationToken)
      {
         // A null query is a caller error and throws, rather than being reported as a failed
         // result.
         if (request is null)
            throw new ArgumentNullException(nameof(request));

         // The stage is fixed to AsFound here; if building the identifier fails, Bind passes that
         // failure on and the repository is never queried.
         return CertificateTestId.Create(CertificateStage.AsFound, request.ArticleId, request.LaneNumber, request.ConveyorNumber)
            .Bind(testId =>
               _testRepository.ExistsAsync(testId, cancellationToken));
      }
   }
}
