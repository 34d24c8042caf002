/*
 * Answers whether an as-found dynamic reproducibility test exists for the article, lane and
 * conveyor given in the query. The handler builds a certificate test id from those parts with the
 * stage fixed to AsFound, then asks the repository. A failed result, whether from building the id
 * or from the lookup, is returned as false rather than as an error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibilityTestExists
{
    public class GetDynamicReproducibilityAsFoundTestExistsHandler : IRequestHandler<GetDynamicReproducibilityAsFoundTestExistsQuery, bool>
    {
        private readonly IDynamicReproducibilityTestRepository _dynamicReproducibilityTestRepository;
        private readonly ITypeMapper _mapper;

        public GetDynamicReproducibilityAsFoundTestExistsHandler(
            IDynamicReproducibilityTestRepository dynamicReproducibilityTestRepository,
            ITypeMapper typeMapper)
        {
            // Both dependencies are required, so a missing one fails when the handler is
            // constructed rather than on its first query.
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _dynamicReproducibilityTestRepository = dynamicReproducibilityTestRepository ?? throw new ArgumentNullException(nameof(dynamicReproducibilityTestRepository));
        }

        public Task<bool> Handle(GetDynamicReproducibilityAsFoundTestExistsQuery request, CancellationToken cancellationToken)
        {
            // A null request throws at once instead of entering the validation chain. The stage is
            // always AsFound, whatever else the query holds.
            return ValidationStateBuilder
                .Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req => CertificateTestId.Create(CertificateStage.AsFound.Name, req.TestId.ArticleId, req.TestId.LaneNumber, req.TestId.ConveyorNumber)
                .Bind(certId => _dynamicReproducibilityTestRepository.ExistsAsync(certId, cancellationToken)))
                .Match(result => result, _ => false);
        }
    }
}
