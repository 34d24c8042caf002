/*
 * Stores a newly created automatic weighing device. Handle maps the event's device DTO onto a
 * Device row, converting each enum to its stored text, and adds the row and its lanes to the AWICC
 * context. MapLanes, MapConveyors and MapRanges walk the nested lane, conveyor and range lists.
 * Each item gets a number starting at 1 that restarts inside its parent, and the parent numbers
 * are copied into child rows. Changes are only staged on the context; nothing is saved here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Device.Events;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.Shared.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using LaneModel = PRIRONOR.Certificates.AWICC.SQLiteStorage.Models.Lane;
using ConveyorModel = PRIRONOR.Certificates.AWICC.SQLiteStorage.Models.Conveyor;
using RangeModel = PRIRONOR.Certificates.AWICC.SQLiteStorage.Models.Range;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.Device
{
    public class AwDeviceCreatedEventHandler : INotificationHandler<AwDeviceCreatedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IEnumConverter<DeviceType> _deviceTypeConverter;
        private readonly IEnumConverter<MassUnitOfMeasure> _massUomConverter;
        private readonly IEnumConverter<SpeedUnitOfMeasure> _speedUomConverter;
        private readonly IEnumConverter<LengthUnitOfMeasure> _lengthUomConverter;

        public AwDeviceCreatedEventHandler(IAWICCContextResolver ctxResolver, 
            IEnumConverter<DeviceType> deviceTypeConverter, 
            IEnumConverter<MassUnitOfMeasure> massUomConverter,
            IEnumConverter<SpeedUnitOfMeasure> speedUomConverter,
            IEnumConverter<LengthUnitOfMeasure> lengthUomConverter
            )
        {
            _ctxResolver = ctxResolver;
            _deviceTypeConverter = deviceTypeConverter;
            _massUomConverter = massUomConverter;
            _speedUomConverter = speedUomConverter;
            _lengthUomConverter = lengthUomConverter;
        }

        public Task Handle(AwDeviceCreatedEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();

            var dto = notification.Device;

            // Device type and the three units of measure go through injected converters, while the
            // weighing type uses the shared AutomaticWeighingTypeConverter instance. A null
            // UnitsOfMeasure on the DTO fails here with a NullReferenceException.
            var awDevice = new Models.Device 
            {
                DeviceId = dto.DeviceId,
                SerialNumber = dto.SerialNumber,
                ModelName = dto.ModelName,
                DeviceType = _deviceTypeConverter.ConvertToString(dto.DeviceType),
                AWType = AutomaticWeighingTypeConverter.Instance.ConvertToString(dto.AutomaticWeighingType),
                AltAssetNo = dto.AlternateAssetId,
                Class = dto.DeviceClass,
                Manufacturer = dto.Manufacturer,
                AssetNo = dto.AssetNumber,
                AltModelName = dto.AlternateModelName,
                MaxBeltSpeed = dto.MaxBeltSpeed,
                LocBuilding = dto.Building,
                LocFloor = dto.Floor,
                LocRoom = dto.Room,
                UomMass = _massUomConverter.ConvertToString(dto.UnitsOfMeasure.Mass),
                UomSpeed = _speedUomConverter.ConvertToString(dto.UnitsOfMeasure.Speed),
                UomLength = _lengthUomConverter.ConvertToString(dto.UnitsOfMeasure.Length),
            };

            ctx.DeviceSet.Add(awDevice);

            // MapLanes is lazy: its rows are built only when the sequence is first enumerated. A
            // null dto.Lanes therefore fails at that point, not on this line.
            var lanes = MapLanes(dto.Lanes);

            ctx.LaneSet.AddRange(lanes);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Lanes are numbered in input order from 1, so three lanes get No 1, 2 and 3. Object
        /// initializer members are set in order, so the pre-increment runs before the Conveyors
        /// assignment and the conveyors receive the lane's own number.
        /// </summary>
        private static IEnumerable<LaneModel> MapLanes(IEnumerable<LaneInfo> lanes)
        {
            var laneNo = 0;
            foreach (var laneInfo in lanes)
            {
                // ToList builds each lane's conveyors at once. The property then holds fixed
                // objects rather than an iterator that would create new ones on every pass.
                yield return new LaneModel
                {
                    No = ++laneNo,
                    ScaleWidth = laneInfo.ScaleWidth,
                    ScaleLength = laneInfo.ScaleLength,
                    PEDEntry = laneInfo.EntryPed,
                    PEDExit = laneInfo.ExitPed,
                    Conveyors = MapConveyors(laneInfo.Conveyors, laneNo).ToList()
                };
            }
        }
        
        /// <summary>
        /// Conveyor numbers restart at 1 in every lane. Two lanes with two conveyors each give the
        /// lane/conveyor pairs (1,1), (1,2), (2,1) and (2,2). The instrument type is stored through
        /// the shared InstrumentTypeConverter instance.
        /// </summary>
        private static IEnumerable<ConveyorModel> MapConveyors(IEnumerable<ConveyorInfo> conveyors, int laneNo)
        {
            var conveyorNo = 0;
            foreach (var conveyorInfo in conveyors)
            {
                yield return new ConveyorModel
                {
                    ConveyorNo = ++conveyorNo,
                    LaneNo = laneNo,
                    InstrType = InstrumentTypeConverter.Instance.ConvertToString(conveyorInfo.InstrumentType),
                    Ranges = MapRanges(conveyorInfo.Ranges, laneNo, conveyorNo).ToList()
                };
            }
        }
        
        /// <summary>
        /// Range numbers restart at 1 for each conveyor, and every range row carries both its lane
        /// and conveyor number, so the three numbers together are unique within one device. An
        /// empty range list gives a conveyor with no ranges.
        /// </summary>
        private static IEnumerable<RangeModel> MapRanges(IEnumerable<RangeInfo> ranges, int laneNo, int conveyorNo)
        {
            var rangeNo = 0;
            foreach (var rangeInfo in ranges)
            {
                yield return new RangeModel
                {
                    RangeNo = ++rangeNo,
                    LaneNo = laneNo,
                    ConveyorNo = conveyorNo,
                    Capacity = rangeInfo.Capacity,
                    DValue = rangeInfo.DValue,
                    EValue = rangeInfo.EValue,
                    HiResD = rangeInfo.HighResDValue
                };
            }
        }
    }
}
