/*
 * Builds a correction factor DTO for a lane and conveyor pair. The handler turns the query into a
 * correction factor identity, loads the aggregate, and then loads the certificate read model. It
 * maps the aggregate to a DTO and copies the device's correction factor type and skip-as-found
 * flag onto it. It then fills in article details from the dynamic test load definition, in a way
 * that depends on the device's correction factor type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactor
{
    public record GetCorrectionFactorQueryHandler : IRequestHandler<GetCorrectionFactorQuery, Result<CorrectionFactorDto, IValidationState>>
    {
        private readonly ICorrectionFactorRepository _correctionFactorRepository;
        private readonly ITypeMapper<CorrectionFactor, CorrectionFactorDto> _typeMapper;
        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly IDynamicTestLoadReadModelRepository _dynamicTestLoadReadModelRepository;

        public GetCorrectionFactorQueryHandler(
            ICorrectionFactorRepository correctionFactorRepository,
            ITypeMapper<CorrectionFactor, CorrectionFactorDto> typeMapper,
            ICertificateReadModelRepository certificateReadModelRepository,
            IDynamicTestLoadReadModelRepository dynamicTestLoadReadModelRepository)
        {
            // Each dependency is checked here, so a missing registration fails when the handler is
            // built rather than partway through a query.
            _correctionFactorRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _dynamicTestLoadReadModelRepository = dynamicTestLoadReadModelRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadReadModelRepository));
        }

        public async Task<Result<CorrectionFactorDto, IValidationState>> Handle(GetCorrectionFactorQuery request, System.Threading.CancellationToken cancellationToken)
        =>
            await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                   .Bind(req => CorrectionFactorIdentity.Create(req.LaneNumber, req.ConveyorNumber)
                                .Bind(id => _correctionFactorRepository.GetAsync(id, cancellationToken))
                                .Bind(cf => _certificateReadModelRepository.GetCertificateReadModel(cancellationToken)
                                .Bind(async cert =>
                                {
                                    var dto = _typeMapper.Map(cf);
                                    // These two values come from the certificate's device, not
                                    // from the correction factor aggregate, so they overwrite
                                    // whatever the mapper set.
                                    dto.CorrectionFactorType = cert.Device.CorrectionFactorType;
                                    dto.SkipAsFound = cert.Device.SkipAsFound;

                                    // The test load definition is loaded for every device type,
                                    // even when neither branch below uses it.
                                    var dyn = await _dynamicTestLoadReadModelRepository.GetDynamicTestLoadDefinitionReadModelAsync(cancellationToken).ConfigureAwait(false);
                                    // The device stores its type as a string, so it is compared
                                    // against the Name of each CorrectionFactorType value.
                                    if (cert.Device.CorrectionFactorType == PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects.CorrectionFactorType.Package.Name)
                                    {
                                        foreach (var cfIndication in dto.CorrectionFactorListItems)
                                        {
                                            // Single throws if no article, or more than one
                                            // article, has this TestLoadId, so the lookup requires
                                            // exactly one match per ArticleId.
                                            cfIndication.ArticleName = dyn.Articles.Single(d => d.TestLoadId == cfIndication.ArticleId).Name;
                                        }
                                    }
                                    if (cert.Device.CorrectionFactorType == PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects.CorrectionFactorType.Matrix.Name)
                                    {
                                        foreach (var cfIndication in dto.CorrectionFactorListItems)
                                        {
                                            // For example, an item with Weight.Value 500 is
                                            // flagged as matching when any article has
                                            // NominalNetWeight 500, and is left false otherwise.
                                            cfIndication.IsMatchingMatrixIndication = dyn.Articles.Any(d => d.NominalNetWeight == cfIndication.Weight.Value);
                                        }
                                    }
                                    // The enriched DTO is wrapped back into a validation result so
                                    // it can leave the Bind chain.
                                    return ValidationStateBuilder.Pure(dto);
                                })))
                   .ConfigureAwait(false);
    }
}
