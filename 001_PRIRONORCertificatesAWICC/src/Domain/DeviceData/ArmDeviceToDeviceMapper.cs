/*
 * Builds an automatic-weighing device model from a device registry record by asking a device
 * service for the device's weighing details and merging both. Each call takes a service client
 * from the factory and hands it back in the finally block, whether mapping succeeds, returns early
 * or throws. Lanes, conveyors and ranges are nested projections. Each lane becomes a lane model
 * whose conveyors come from GetConveyors, which builds its ranges through GetRanges, and ids are
 * built up from lane, conveyor and range numbers. Only one-way mapping is supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Castle.Core.Logging;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TD.Contracts.Devices.Faults;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;
using Device = PRIRONOR.Certificates.Common.ArmService.Device;
using AutomaticWeighingDevice = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Device;
using Range = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Range;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class ArmDeviceToDeviceMapper : ITypeMapper<Device, AwDevice>
    {
        /// <summary>
        /// Converts the registry record's model type into the DeviceType the device model stores.
        /// </summary>
        private readonly IEnumConverter<DeviceType> _deviceTypEnumConverter;
        private readonly IServiceClientFactory<IDeviceService> _serviceClientFactory;

        /// <summary>
        /// Defaults to the null logger, so the not-found logging works even when no logger is
        /// injected.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public ArmDeviceToDeviceMapper(IServiceClientFactory<IDeviceService> serviceClientFactory,
            IEnumConverter<DeviceType> deviceTypEnumConverter)
        {
            _serviceClientFactory = serviceClientFactory;
            _deviceTypEnumConverter = deviceTypEnumConverter;
        }

        public AwDevice Map(Device source)
        {
            // A null record maps to null without contacting the service.
            if (source == null)
            {
                return null;
            }

            // Declared outside the try so the finally block can tell whether a client was created
            // and needs releasing.
            IDeviceService deviceService = null;

            try
            {
                deviceService = _serviceClientFactory.CreateClient();
                // The record id is cast to int for the service call, and a device the service
                // returns as null also maps to null.
                var ad = deviceService.GetAutomaticWeighingDevice((int)source.Id);

                if (ad == null)
                {
                    return null;
                }

                // maxBeltSpeed is passed as zero (neither the registry record nor the weighing data
                // carries one), while the AwDevice constructor requires a positive speed. A lane
                // without conveyors of its own takes the device's conveyors.
                return new AwDevice((int)source.Id,
                    source.SerialNumber,
                    source.ModelName,
                    _deviceTypEnumConverter.ConvertToEnum(source.ModelType),
                    ad.AutomaticWeighingType,
                    alternateAssetId: source.AlternateAssetId,
                    deviceClass: ad.Class,
                    manufacturer: source.Manufacturer,
                    assetNumber: source.AssetNumber,
                    alternateModelName: source.AlternateModelName,
                    maxBeltSpeed: decimal.Zero,
                    location: new DeviceLocationModel(source.Building, source.Floor, source.Room, null),
                    unitsOfMeasure: GetUnitsOfMeasure(ad),
                    lanes: ad.Lanes?.Select(l => new AwDeviceLane(l.Number, l.ScaleWidth, l.ScaleLength,
                        GetConveyors(l.Number, l.Conveyors ?? ad.Conveyors))))
                {
                    // The terminal serial number is not a constructor argument, so the initializer
                    // sets it after the constructor's validation has run.
                    TerminalSerialNumber = source.TerminalSerialNumber
                };
            }
            catch (FaultException<DeviceNotFoundFault> e)
            {
                // device could not exist anymore, had been deleted
                Logger.Error($"Error trying to map automated weighing device. Device {source.Id} not found.");
                // Only the not-found fault is translated, into a domain exception carrying the id
                // from the fault detail; other exceptions, including validation failures from the
                // device constructor, propagate unchanged.
                throw new DeviceNotFoundException(e.Detail.DeviceId);
            }
            finally
            {
                if (deviceService != null)
                {
                    _serviceClientFactory.ReleaseClient(deviceService);
                }
            }
        }

        public AwDevice Map(Device source, AwDevice initial)
        {
            // Updating an existing device model in place is not supported; callers use the
            // single-argument overload.
            throw new NotSupportedException();
        }

        private static AwDeviceUnitsOfMeasure GetUnitsOfMeasure(AutomaticWeighingDevice awd)
        {
            return new AwDeviceUnitsOfMeasure(awd.MassUnitOfMeasure, awd.SpeedUnitOfMeasure, awd.LengthUnitOfMeasure);
        }

        private static IEnumerable<AwConveyor> GetConveyors(int laneNo, IEnumerable<Conveyor> conveyors)
        {
            foreach (var conveyor in conveyors)
            {
                // The lane number comes from the lane being built, so device-level conveyors
                // shared by several lanes still get distinct ids: device conveyors 1 and 2 used by
                // lane 2 become (2,1) and (2,2).
                var cid = new ConveyorId(laneNo, conveyor.Number);
                yield return new AwConveyor(cid, conveyor.InstrumentType, GetRanges(conveyor.Ranges, cid));
            }
        }

        /// <summary>
        /// Lazily yields ranges keyed by conveyor and range number, carrying capacity, d value,
        /// high-resolution d and e.
        /// </summary>
        private static IEnumerable<ConveyorRange> GetRanges(IEnumerable<Range> ranges, ConveyorId conveyorId)
        {
            foreach (var range in ranges)
            {
                // Each range id extends the conveyor id with the range number.
                yield return new ConveyorRange(new RangeId(conveyorId, range.Number), range.Capacity,
                    range.DValue, range.ResolutionHiRes, range.E);
            }
        }
    }
}
