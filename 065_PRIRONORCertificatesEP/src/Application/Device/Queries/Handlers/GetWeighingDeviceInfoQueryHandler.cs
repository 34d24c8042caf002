/*
 * Answers the weighing-device info query by loading the certificate model and mapping its Device
 * to a WeighingDeviceDto with the injected mapper. The DTO is wrapped in a Lockable whose lock
 * flag is the negation of the device's CanEdit. The result is returned through the library's
 * implicit value-to-success conversion.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Certificate.Queries;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.Device.Queries.Handlers
{
    public class GetWeighingDeviceInfoQueryHandler : IRequestHandler<GetWeighingDeviceInfoQuery, Result<Lockable<WeighingDeviceDto>, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        /// <summary>
        /// This mapper converts the domain WeighingDeviceModel into the DTO shape returned to the
        /// caller.
        /// </summary>
        private readonly ITypeMapper<WeighingDeviceModel, WeighingDeviceDto> _typeMapper;

        public GetWeighingDeviceInfoQueryHandler(ICertificateRepository certificateRepository, 
            ITypeMapper<WeighingDeviceModel, WeighingDeviceDto> typeMapper)
        {
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<Lockable<WeighingDeviceDto>, IValidationState>> Handle(GetWeighingDeviceInfoQuery request, CancellationToken cancellationToken)
        {
            var certificateModel = await _certificateRepository.GetCertificateModel( cancellationToken ).ConfigureAwait( false );

            // The lock applies to the whole DTO, not to each field: CanEdit false gives a locked
            // device record, and CanEdit true gives an unlocked one.
            return new Lockable<WeighingDeviceDto>( _typeMapper.Map(certificateModel.Device), !certificateModel.Device.CanEdit) ;
        }
    }
}
