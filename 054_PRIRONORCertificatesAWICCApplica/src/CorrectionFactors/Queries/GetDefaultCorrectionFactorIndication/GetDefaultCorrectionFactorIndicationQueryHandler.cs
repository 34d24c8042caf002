/*
 * Answers the default indication request in three steps: it asks the certificate read model
 * repository for the current stage, turns that stage into a default indication read model through
 * a static factory, and maps the read model to the DTO. Each step runs only if the previous one
 * succeeded, so a failed stage lookup is returned as the validation state instead of a DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetDefaultCorrectionFactorIndication
{
    public record GetDefaultCorrectionFactorIndicationQueryHandler : IRequestHandler<GetDefaultCorrectionFactorIndicationQuery, Result<CorrectionFactorIndicationDto, IValidationState>>
    {
        public GetDefaultCorrectionFactorIndicationQueryHandler(
            ICertificateReadModelRepository correctionFactorRepository,
            ITypeMapper<DefaultCorrectionFactorIndicationReadModel, CorrectionFactorIndicationDto> typeMapper) 
        {
            // Both dependencies are required, and a null one throws here, so Handle can use the
            // fields without checking them.
            _certificateReadModelRepository = correctionFactorRepository ?? throw new ArgumentNullException(nameof(correctionFactorRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<CorrectionFactorIndicationDto, IValidationState>> Handle(GetDefaultCorrectionFactorIndicationQuery request, CancellationToken cancellationToken)
        {
            // A null request throws before the chain starts, and ConfigureAwait(false) keeps the
            // continuation off the caller's synchronization context.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                                               .Bind(_ => _certificateReadModelRepository.GetCurrentStage(cancellationToken))
                                               .Map(stage => DefaultCorrectionFactorIndicationReadModel.GetDefaultCorrectionFactorIndication(stage))
                                               .Map(cf => _typeMapper.Map(cf))
                                               .ConfigureAwait(continueOnCapturedContext: false);
        }

        private readonly ICertificateReadModelRepository _certificateReadModelRepository;

        private readonly ITypeMapper<DefaultCorrectionFactorIndicationReadModel, CorrectionFactorIndicationDto> _typeMapper;
    }
}
