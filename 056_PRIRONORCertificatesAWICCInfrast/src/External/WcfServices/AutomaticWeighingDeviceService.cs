using System;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models.FsmSettings;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.ValueMap.EnumConverting;
using AutomaticWeighingType = PRIRONOR.TD.Contracts.Devices.Enums.AutomaticWeighingType;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.WcfServices
{
    /// <summary>
    /// The device of a new certificate: its registry record (serial, model, location) joined with its
    /// automatic weighing data from the device service (type, class, units, conveyors and ranges); and
    /// the signed-in technician with the service provider's report settings.
    /// </summary>
    internal class AutomaticWeighingDeviceService : IAutomaticWeighingDeviceService
    {
        private readonly IServiceClientFactory<IArmService> _armClientFactory;
        private readonly IServiceClientFactory<IDeviceService> _deviceClientFactory;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        private readonly IServiceProviderReportSettings _reportSettings;
        private readonly MiracalVersion _version;
        private readonly IArmService _armService;
        private bool _disposed;

        public AutomaticWeighingDeviceService(IServiceClientFactory<IArmService> armClientFactory,
            IServiceClientFactory<IDeviceService> deviceClientFactory, IDsmUtilitiesWrapper dsmUtilities,
            IServiceProviderReportSettings reportSettings, MiracalVersion version)
        {
            _armClientFactory = armClientFactory ?? throw new ArgumentNullException(nameof(armClientFactory));
            _deviceClientFactory = deviceClientFactory ?? throw new ArgumentNullException(nameof(deviceClientFactory));
            _dsmUtilities = dsmUtilities ?? throw new ArgumentNullException(nameof(dsmUtilities));
            _reportSettings = reportSettings ?? throw new ArgumentNullException(nameof(reportSettings));
            _version = version ?? throw new ArgumentNullException(nameof(version));
            _armService = _armClientFactory.CreateClient();
        }

        public bool IsServiceWorking() => _armService.IsServiceWorking();

        /// <summary>
        /// Null when the registry or the device service knows no such device.
        /// </summary>
        public DeviceDto GetDevice(int id)
        {
            var device = _armService.GetDeviceById(id);
            if (device == null)
                return null;

            var deviceService = _deviceClientFactory.CreateClient();
            try
            {
                var weighing = deviceService.TryGetAutomaticWeighingDevice(id);
                if (weighing == null)
                    return null;

                return new DeviceDto
                {
                    Id = id,
                    SerialNumber = device.SerialNumber,
                    ModelName = device.ModelName,
                    DeviceType = device.ModelType,
                    AutomaticWeighingType = weighing.AutomaticWeighingType switch
                    {
                        AutomaticWeighingType.Catch => "Catchweigher",
                        AutomaticWeighingType.Check => "Checkweigher",
                        var other => other.ToString()
                    },
                    AlternateAssetId = device.AlternateAssetId,
                    Class = weighing.Class,
                    Manufacturer = device.Manufacturer,
                    AssetNumber = device.AssetNumber,
                    AlternateModelName = device.AlternateModelName,
                    MassUnitOfMeasure = UnitText(MassUnitOfMeasureConverter.Instance, weighing.MassUnitOfMeasure),
                    SpeedUnitOfMeasure = UnitText(SpeedUnitOfMeasureConverter.Instance, weighing.SpeedUnitOfMeasure),
                    LengthUnitOfMeasure = UnitText(LengthUnitOfMeasureConverter.Instance, weighing.LengthUnitOfMeasure),
                    Location = new DeviceLocationDto { Building = device.Building, Floor = device.Floor, Room = device.Room },
                    NumberOfLanes = weighing.Lanes?.Length ?? 0,
                    // a conveyor of one range is a single-range instrument, one of more a multiple-range one
                    Conveyors = (weighing.Conveyors ?? Array.Empty<TD.Contracts.Devices.AutomaticWeighing.Conveyor>())
                        .Select(c => new ConveyorDto
                        {
                            Number = c.Number,
                            InstrumentType = (c.Ranges?.Length ?? 0) > 1 ? "MultipleRange" : "SingleRange",
                            Ranges = (c.Ranges ?? Array.Empty<TD.Contracts.Devices.AutomaticWeighing.Range>())
                                .Select(r => new RangeDto { Number = r.Number, Capacity = r.Capacity, D = r.DValue, E = r.E, HighResolutionValue = r.ResolutionHiRes })
                                .ToList().AsReadOnly()
                        }).ToList().AsReadOnly()
                };
            }
            finally
            {
                _deviceClientFactory.ReleaseClient(deviceService);
            }
        }

        /// <summary>The unit's symbol; none for a unit the device service leaves unknown.</summary>
        private static string UnitText<TUnit>(IEnumConverter<TUnit> converter, TUnit unit) where TUnit : struct =>
            converter.TryConvertToString(unit, out var text) ? text : null;

        public TechnicianInfoDto GetTechnicianInfo()
        {
            var id = _dsmUtilities.GetDsmUserName();
            return new TechnicianInfoDto
            {
                Id = id,
                FirstName = _dsmUtilities.GetUserAttributeFromDrm(id, "FirstName"),
                LastName = _dsmUtilities.GetUserAttributeFromDrm(id, "LastName"),
                ServiceToolVersion = _version.Info.FileVersion,
                ServiceAddress1 = _reportSettings.ServiceAddress1,
                ServiceAddress2 = _reportSettings.ServiceAddress2,
                ServiceAddress3 = _reportSettings.ServiceAddress3,
                ServiceAddress4 = _reportSettings.ServiceAddress4,
                DateFormat = _reportSettings.DateFormat,
                Company = _reportSettings.Company
            };
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _armClientFactory.ReleaseClient(_armService);
            _disposed = true;
        }
    }
}
