/*
 * Answers the unit-of-measure query by loading the device settings and building a
 * DeviceUnitOfMeasuresReadModel from their mass, speed and dimension units. The request carries no
 * data and is only checked for null. The handler keeps no copy of the settings, so each query
 * calls GetDeviceSettings again.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures
{
    public class GetDeviceUnitOfMeasuresQueryHandler : IRequestHandler<GetDeviceUnitOfMeasuresQuery, DeviceUnitOfMeasuresReadModel>
    {
        #region Private members

        private readonly IDeviceSettingsService _deviceSettingsService;

        #endregion Private members

        #region Constructors

        public GetDeviceUnitOfMeasuresQueryHandler(IDeviceSettingsService deviceSettingsService)
        {
            // A missing settings service fails here at construction rather than on the first
            // query.
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        #endregion Constructors

        #region IRequestHandler implementation

        public async Task<DeviceUnitOfMeasuresReadModel> Handle(GetDeviceUnitOfMeasuresQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The settings and their DimensionUnitOfMeasure are dereferenced below without checks,
            // so either being null ends in a NullReferenceException.
            var settings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // Mass and speed units are passed through as they are, while the dimension unit
            // contributes only its display name.
            return new DeviceUnitOfMeasuresReadModel(settings.MassUnitOfMeasure, settings.SpeedUnitOfMeasure, settings.DimensionUnitOfMeasure.DisplayName);
        }

        #endregion IRequestHandler implementation
    }
}
