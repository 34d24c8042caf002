/*
 * Assembles the AwDevice from the first Device row and the lane, conveyor and range tables.
 * GetAwDevice throws when there is no device row. Stored type and unit codes become enums through
 * the injected converters and the static AW type and instrument type converters. Lanes come from
 * iterator methods, and GetRanges uses a deferred Select, so the lane query runs only when the
 * sequence handed to AwDevice is enumerated. It reads through the container captured at that call.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories {
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using JetBrains.Annotations;

    using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
    using PRIRONOR.Certificates.AWICC.Repositories;
    using PRIRONOR.Certificates.AWICC.SharedTypes;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
    using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
    using PRIRONOR.ValueMap.EnumConverting;
    using PRIRONOR.Certificates.Shared.Converters;
    using PRIRONOR.TD.Contracts.Devices.Enums;

    [UsedImplicitly]
    public class AwiccDeviceRepository : IAwiccDeviceRepository {
        private readonly IEnumConverter<DeviceType> _deviceTypeConverter;

        private readonly IAWICCContextResolver _ctxResolver;

        private readonly IEnumConverter<LengthUnitOfMeasure> _lengthUomConverter;

        private readonly IEnumConverter<MassUnitOfMeasure> _massUomConverter;

        private readonly IEnumConverter<SpeedUnitOfMeasure> _speedUomConverter;

        public AwiccDeviceRepository([NotNull] IAWICCContextResolver ctxResolver, IEnumConverter<DeviceType> deviceTypeConverter, IEnumConverter<MassUnitOfMeasure> massUomConverter, IEnumConverter<SpeedUnitOfMeasure> speedUomConverter, IEnumConverter<LengthUnitOfMeasure> lengthUomConverter)
        {
            this._ctxResolver = ctxResolver;
            this._deviceTypeConverter = deviceTypeConverter;
            this._massUomConverter = massUomConverter;
            this._speedUomConverter = speedUomConverter;
            this._lengthUomConverter = lengthUomConverter;
        }

        /// <summary>
        /// Only the row FirstOrDefault returns is used. No ordering is applied to the query.
        /// </summary>
        public Task<AwDevice> GetAwDevice(CancellationToken cancellationToken) {
            var container = this._ctxResolver.Get();
            var deviceDto = container.DeviceSet.FirstOrDefault();

            if (deviceDto == null)
            {
                throw new ElementNoFoundInfrastructureException();
            }

            var locData = new DeviceLocationModel(deviceDto.LocBuilding, deviceDto.LocFloor, deviceDto.LocRoom);

            var uom = new AwDeviceUnitsOfMeasure(this._massUomConverter.ConvertToEnum(deviceDto.UomMass), this._speedUomConverter.ConvertToEnum(deviceDto.UomSpeed), this._lengthUomConverter.ConvertToEnum(deviceDto.UomLength));

            // GetLanes is lazy, so the container obtained above must still be usable whenever the
            // lanes are enumerated.
            return Task.FromResult(new AwDevice(deviceDto.DeviceId, deviceDto.SerialNumber, deviceDto.ModelName, this._deviceTypeConverter.ConvertToEnum(deviceDto.DeviceType), AutomaticWeighingTypeConverter.Instance.ConvertToEnum(deviceDto.AWType), deviceDto.AltAssetNo, deviceDto.Class, deviceDto.Manufacturer, deviceDto.AssetNo, deviceDto.AltModelName, deviceDto.MaxBeltSpeed, locData, uom, this.GetLanes(container)));
        }

        private IEnumerable<AwDeviceLane> GetLanes(AWICCRootContainer container)
        {
            // The Include path loads each lane's conveyors and every conveyor's ranges along with
            // the lanes.
            foreach (var l in container.LaneSet.Include(l => l.Conveyors.Select(c => c.Ranges))) {

                // A PED object is made when at least one of entry or exit is set. For example,
                // entry set and exit null gives LanePED(entry, null), while both null leaves PED
                // null.
                var lPed = (l.PEDEntry == null && l.PEDExit == null) ? null : new LanePED(l.PEDEntry, l.PEDExit);

                yield return new AwDeviceLane(l.No, l.ScaleWidth, l.ScaleLength, GetConveyors(l.Conveyors)) {PED = lPed};
            }
        }

        private static IEnumerable<AwConveyor> GetConveyors(IEnumerable<Conveyor> conveyors)
        {
            foreach (var c in conveyors) {
                // The conveyor id pairs the row's lane number with its conveyor number.
                yield return new AwConveyor(new ConveyorId(c.LaneNo, c.ConveyorNo), InstrumentTypeConverter.Instance.ConvertToEnum(c.InstrType), GetRanges(c.Ranges));
            }
        }


        private static IEnumerable<ConveyorRange> GetRanges(IEnumerable<Range> ranges)
        {
            // The range id combines lane, conveyor and range numbers, so ranges are keyed by all
            // three.
            return ranges.Select(range => new ConveyorRange(new RangeId(range.LaneNo, range.ConveyorNo, range.RangeNo), range.Capacity, range.DValue, range.HiResD, range.EValue));
        }
    }
}
