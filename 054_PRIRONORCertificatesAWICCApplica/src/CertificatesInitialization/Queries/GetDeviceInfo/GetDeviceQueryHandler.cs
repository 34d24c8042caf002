/*
 * Answers the device query by reading the device read model, mapping it to a DeviceInfoDto and
 * then setting IsCatchweigher from the device settings service. The two awaits run one after the
 * other. The catchweigher flag is assigned after mapping, so it overrides whatever the mapper set.
 * The result is returned directly, without a validation wrapper.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{
    public class GetDeviceQueryHandler : IRequestHandler<GetDeviceQuery, DeviceInfoDto>
    {
        #region Private members

        private readonly ICertificateReadModelRepository _certificateReadModelRepository;
        private readonly IDeviceSettingsService _settings;
        private readonly ITypeMapper<DeviceReadModel, DeviceInfoDto> _typeMapper;

        #endregion Private members

        #region Constructors

        /// <summary>
        /// Each dependency is checked at construction, so a missing registration fails here rather
        /// than on the first query.
        /// </summary>
        public GetDeviceQueryHandler(ICertificateReadModelRepository certificateReadModelRepository, IDeviceSettingsService settings, ITypeMapper<DeviceReadModel, DeviceInfoDto> typeMapper)
        {
            _certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        #endregion Constructors

        #region IRequestHandler implementation

        public async Task<DeviceInfoDto> Handle(GetDeviceQuery request, CancellationToken cancellationToken)
        {
            var readmodel = await _certificateReadModelRepository.GetDeviceReadModel(cancellationToken).ConfigureAwait(false);

            readmodel.TryGetValue(out DeviceReadModel resultValue);

            // The mapper does the field-by-field copy; this handler only adds IsCatchweigher
            // afterwards.
            var result = _typeMapper.Map(resultValue);

            result.IsCatchweigher = await _settings.IsCatchWeigher(cancellationToken).ConfigureAwait(false);

            return result;
        }

        #endregion IRequestHandler implementation
    }
}
