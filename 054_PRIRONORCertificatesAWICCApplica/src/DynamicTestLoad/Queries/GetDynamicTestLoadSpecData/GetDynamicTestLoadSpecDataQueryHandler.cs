/*
 * Builds a dynamic test load definition from spec data rather than from the stored aggregate.
 * Article read models from the spec data service are mapped to the definition DTO. When the
 * certificate's device uses package correction factors, each article's correction factor is then
 * filled from spec data candidates matched by TestLoadId. Lookup errors are collected rather than
 * thrown and are returned with the DTO in DynamicTestLoadDefinitionResult, so a partly filled
 * definition can come back together with messages.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadSpecData
{
    using NorreRo.Common.Domain.Extensions;
    using Domain.Context.Common.ValueObjects;
    using Domain.Context.CorrectionFactors.Aggregates;
    using Domain.Context.CorrectionFactors.ReadModels;
    using Domain.Context.DynamicTestLoad.ReadModels;
    using Domain.Context.CertificatesInitialization.Contracts;
    using Common;
    using Common.SpecData;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using GetDynamicTestLoadDefinition;
    using MediatR;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Certificates.Common.Utils;
    

    public sealed class GetDynamicTestLoadSpecDataQueryHandler :
        IRequestHandler<GetDynamicTestLoadSpecDataQuery, DynamicTestLoadDefinitionResult>
    {
        private readonly IAwiccSpecDataService _specDataService;
        private readonly ICertificateRepository _certificate;
        private readonly TypeMapping.ITypeMapper _mapper;

        public GetDynamicTestLoadSpecDataQueryHandler(
            IAwiccSpecDataService specDataService,
            ICertificateRepository certificate,
            TypeMapping.ITypeMapper mapper)
        {
            _specDataService = specDataService ??
                throw new ArgumentNullException(nameof(specDataService));
            _certificate = certificate ??
                throw new ArgumentNullException(nameof(certificate));
            _mapper = mapper ??
                throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<DynamicTestLoadDefinitionResult> Handle(
            GetDynamicTestLoadSpecDataQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var articleReadModels = await _specDataService
                .GetArticles(cancellationToken)
                .ConfigureAwait(false);

            // The articles are wrapped in a read model so that the same mapping used for stored
            // definitions produces the DTO.
            var dtl = _mapper
                .Map<DynamicTestLoadDefinitionReadModel, Queries.GetDynamicTestLoadDefinition.DynamicTestLoadDefinitionDto>(
                    new DynamicTestLoadDefinitionReadModel()
                    {
                        Articles = articleReadModels.ToList()
                    });

            // This flag is set before the branch below, so both return paths carry it as true.
            dtl.CanAddArticlesAndModifyConveyors = true;

            // Any correction factor type other than Package returns the mapped articles with an
            // empty error collection and skips fetching correction factors.
            if ((await _certificate
                .GetAsync(cancellationToken).ConfigureAwait(false))
                .Value.Device.CorrectionFactorType != Domain.Context.CorrectionFactors.ValueObjects.CorrectionFactorType.Package)
            {
                return new DynamicTestLoadDefinitionResult(dtl, ValidationErrorCollection.Empty);
            }

            var cfFactorList = await _specDataService
                .GetCorrectionFactorsAsync(false, cancellationToken)
                .ConfigureAwait(false);

            // Spec data rows are mapped to domain candidates because GetPackageCorrectionFactor
            // searches candidates, not read models.
            var cfCandidates = _mapper.Map<System.Collections.Generic.IEnumerable<CorrectionFactorSpecDataReadModel>,
                System.Collections.Generic.IReadOnlyCollection<Domain.Context.CorrectionFactors.Candidates.CorrectionFactorCandidate>>(cfFactorList);

            ValidationErrorCollection messages = ValidationErrorCollection.Empty;
            // Each article is paired with its lookup result. ForEach runs eagerly, and the lambda
            // reassigns messages through the closure, so errors accumulate across articles.
            dtl.Articles.Select(x => (x, CorrectionFactor.GetPackageCorrectionFactor(x.TestLoadId,
                cfCandidates)))
                .ForEach(x =>
                {
                    var (_, result) = x;

                    if (result.IsFailure)
                    {
                        // A new collection is built from the old errors plus this article's
                        // errors, because the collection is replaced rather than added to.
                        messages = new ValidationErrorCollection(messages.Concat(
                            x.Item2.Error.ToErrors()
                        ));
                    }

                    // A success with no value leaves the article's correction factor as mapped.
                    // For example, with three articles where the first lookup fails, the second
                    // finds 1.02 and the third finds nothing, messages holds the first article's
                    // errors, the second gets 1.02, and the third is unchanged.
                    if (result.IsSuccess && result.Value.HasValue)
                    {
                        // The Locked flag is copied from the current CorrectionFactor, so the
                        // mapping must already have set that property.
                        x.Item1.CorrectionFactor = 
                            new Certificates.Shared.Types.Lockable<decimal?>(
                                result.Value.Value,
                                x.Item1.CorrectionFactor.Locked);
                    }
                });

            // Messages may be non-empty while the DTO still holds every article, including those
            // whose lookup failed.
            return new DynamicTestLoadDefinitionResult(dtl, messages);
        }
    }
}
