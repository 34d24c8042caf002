/*
 * Handles the device header query by loading the read model from the certificate read-model
 * repository and converting it to a DTO with the injected type mapper. The constructor checks both
 * collaborators, so Handle can use them without null checks.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo
{
    public class GetDeviceHeaderInfoReadModelQueryHandler: IRequestHandler<GetDeviceHeaderInfoReadModelQuery, Result<DeviceHeaderInfoDto, IValidationState>>
    {
        private readonly ICertificateReadModelRepository _readModelCertificateRepository;
        private readonly ITypeMapper<DeviceHeaderInfoReadModel, DeviceHeaderInfoDto> _typeMapper;

        public GetDeviceHeaderInfoReadModelQueryHandler(ICertificateReadModelRepository readModelCertificateRepository, ITypeMapper<DeviceHeaderInfoReadModel,DeviceHeaderInfoDto> typeMapper)
        {
            _readModelCertificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<DeviceHeaderInfoDto, IValidationState>> Handle(GetDeviceHeaderInfoReadModelQuery request, CancellationToken cancellationToken)
        {
            // Map from CSharpFunctionalExtensions runs the mapper only when the repository returns
            // success, and a failed result passes its validation state through unchanged. The
            // request carries no data, so only the cancellation token reaches the repository.
            return await _readModelCertificateRepository.GetDeviceHeaderInfoReadModel(cancellationToken).Map(header =>
               {
                   return _typeMapper.Map(header);
               }).ConfigureAwait(false);
        }
    }
}
