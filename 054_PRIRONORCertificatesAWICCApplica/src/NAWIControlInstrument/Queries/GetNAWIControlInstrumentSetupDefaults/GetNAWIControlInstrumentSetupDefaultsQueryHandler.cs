/*
 * Builds the setup defaults: it awaits the device settings, then returns every instrument type's
 * name, the fixed values 2 and 3, and the mass units allowed for the device's configured unit.
 * Errors from the settings service are not caught here and surface as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetupDefaults
{
    public record GetNAWIControlInstrumentSetupDefaultsQueryHandler : IRequestHandler<GetNAWIControlInstrumentSetupDefaultsQuery, (IReadOnlyCollection<string>, int, int, IReadOnlyCollection<string>)>
    {
        private readonly IDeviceSettingsService _deviceSettingsService;

        public GetNAWIControlInstrumentSetupDefaultsQueryHandler(IDeviceSettingsService deviceSettingsService)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public async Task<(IReadOnlyCollection<string>, int, int, IReadOnlyCollection<string>)> Handle(GetNAWIControlInstrumentSetupDefaultsQuery request, CancellationToken cancellationToken)
        {
            // The settings must be fetched first because the allowed units depend on the device's
            // own mass unit.
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);

            // The tuple elements are unnamed, so callers rely on position: instrument names, 2, 3,
            // then mass units.
            return (InstrumentType.GetAll.Select(t => t.Name).ToList(), 2, 3, MassUnitOfMeasure.GetAllowedValues(deviceSettings.MassUnitOfMeasure));
        }
    }
}
