/*
 * Models an automatic weighing device as lanes of conveyors of ranges, and validates identity
 * fields, units, location, belt speed and lane layout when it is constructed. Lane, conveyor and
 * range numbers are one-based and map to list positions, so lookups subtract one before indexing.
 * Besides lookups, it answers which range is finest, by d value or hi-res d value, and what the
 * largest capacity is. After construction only the location and the terminal details can change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class AwDevice
    {
        /// <summary>
        /// Materialized copy of the lanes passed in; it backs the read-only Lanes collection.
        /// </summary>
        private readonly List<AwDeviceLane> _lanes;

        public AwDevice(int deviceId, string serialNumber, string modelName, DeviceType deviceType,
            AutomaticWeighingType automaticWeighingType, string alternateAssetId,
            string deviceClass, string manufacturer, string assetNumber, string alternateModelName,
            decimal maxBeltSpeed, DeviceLocationModel location,
            AwDeviceUnitsOfMeasure unitsOfMeasure,
            IEnumerable<AwDeviceLane> lanes)
        {
            // The id must be positive and is kept as a long.
            DeviceId = deviceId.RequireArgument(nameof(DeviceId)).GreaterThan(0).GetValue();
            SerialNumber = serialNumber.RequireArgument(nameof(SerialNumber)).NotNullOrEmpty().GetValue();
            ModelName = modelName.RequireArgument(nameof(ModelName)).NotNullOrEmpty().GetValue();
            DeviceType = deviceType;
            AlternateAssetId = alternateAssetId;
            DeviceClass = deviceClass.RequireArgument(nameof(DeviceClass)).NotNullOrEmpty().GetValue();
            Manufacturer = manufacturer.RequireArgument(nameof(Manufacturer)).NotNullOrEmpty().GetValue();
            AssetNumber = assetNumber;
            AlternateModelName = alternateModelName;
            AutomaticWeighingType = automaticWeighingType;
            UnitsOfMeasure = unitsOfMeasure.RequireArgument(nameof(UnitsOfMeasure)).NotNull();
            Location = location.RequireArgument(nameof(Location)).NotNull();
            // The belt speed must be strictly greater than zero, so zero is rejected.
            MaxBeltSpeed = maxBeltSpeed.RequireArgument(nameof(MaxBeltSpeed)).GreaterThan(decimal.Zero).GetValue();
            UnitsOfMeasure = unitsOfMeasure.RequireArgument(nameof(UnitsOfMeasure)).NotNull().GetValue();
            // The null check comes before ToList, which would otherwise throw on a null sequence.
            lanes.RequireArgument(nameof(Lanes)).NotNull();
            _lanes = lanes.ToList();
            
            // A device needs between one and sixteen lanes inclusive.
            _lanes.Count.RequireArgument(nameof(Lanes)).GreaterOrEqualTo(1).LessThanOrEqualTo(16);
            Lanes = new IndexableReadOnlyCollection<AwDeviceLane>(_lanes);
            
            // Runs last because it walks Lanes, which is only set on the line above.
            ValidateLanesConveyorsCount();
        }

        public long DeviceId { get; }

        public string ModelName { get; }

        public DeviceType DeviceType { get; }

        public AutomaticWeighingType AutomaticWeighingType { get; }

        public string AlternateModelName { get; }

        public AwDeviceUnitsOfMeasure UnitsOfMeasure { get; }

        public string Manufacturer { get; }

        public string DeviceClass { get; }

        public string SerialNumber { get; }

        /// <summary>
        /// The terminal details are settable and unvalidated, unlike the fields checked in the
        /// constructor.
        /// </summary>
        public string TerminalAssetNumber { get; set; }

        public string TerminalModel { get; set; }

        public string TerminalSerialNumber { get; set; }

        public string AssetNumber { get; }

        public string AlternateAssetId { get; }

        public decimal MaxBeltSpeed { get; }

        /// <summary>
        /// Changed only through ChangeLocation, which refuses null.
        /// </summary>
        public DeviceLocationModel Location { get; private set; }

        public IIndexableReadOnlyCollection<AwDeviceLane> Lanes { get; }

        /// <summary>
        /// Takes the first lane's conveyor count as the reference and throws as soon as another
        /// lane differs: lanes with 2, 2 and 3 conveyors fail on the third lane.
        /// </summary>
        private void ValidateLanesConveyorsCount()
        {
            int? conveyorsCount = null;
            
            foreach (var lane in Lanes)
            {
                if (!conveyorsCount.HasValue)
                {
                    conveyorsCount = lane.Conveyors.Count;
                    continue;
                }

                if (lane.Conveyors.Count != conveyorsCount)
                {
                    throw new ArgumentException("All lanes must have the same conveyors count!");
                }
            }
        }


        /// <summary>
        /// Walks every range lane by lane and conveyor by conveyor, and replaces the current pick
        /// only with a strictly finer range, so ties keep the earlier one: d values 0.5, 0.2, 0.2
        /// select the second. In hi-res mode a null hi-res value on either side makes the
        /// comparison false, so such a range never replaces the pick.
        /// </summary>
        public ConveyorRange GetDeviceFinestRange(bool compareHiRes = false)
        {
            ConveyorRange finestRange = null;
            foreach (var lane in Lanes)
            {
                foreach (var conveyor in lane.Conveyors)
                {
                    foreach (var range in conveyor.Ranges)
                    {
                        // if this is the first range in the iteration as the finest, we'll set it
                        if (finestRange == null)
                        {
                            finestRange = range;
                            continue;
                        }

                        // we'll use hi-res D to compare ranges, otherwise we will not reset finest range
                        // if the current range DValue is not lower then the finest one, also we don't
                        // reset the finest range in case it has HighResDValue and the current one not
                        if (!compareHiRes && range.DValue >= finestRange.DValue
                            || compareHiRes && !(range.HighResDValue < finestRange.HighResDValue))
                        {
                            continue;
                        }

                        finestRange = range;
                    }
                }
            }

            if (finestRange == null)
            {
                throw new DomainModelException("Unable to find any range in model.");
            }

            return finestRange;
        }

        /// <summary>
        /// Returns the range with the smallest d value; in hi-res mode the
        /// hi-res value is used when present, else the d value.
        /// </summary>
        public ConveyorRange GetConveyorFinestRange(ConveyorId conveyorId, bool includeHiRes = false)
        {
            var conveyor = FindConveyor(conveyorId);

            // OrderBy is stable, so equal values keep the first range in list order, and First
            // always has an element because a conveyor holds at least one range.
            return includeHiRes
                ? conveyor.Ranges.OrderBy(x => x.HighResDValue ?? x.DValue).First()
                : conveyor.Ranges.OrderBy(x => x.DValue).First();
        }

        public decimal GetDeviceMaxCapacity()
        {
            // Takes the largest capacity across all ranges of all conveyors in all lanes; Max
            // throws if the flattened sequence is empty.
            return Lanes.SelectMany(l => l.Conveyors).SelectMany(c => c.Ranges).Max(r => r.Capacity);
        }

        public void ChangeLocation(DeviceLocationModel newLocation)
        {
            newLocation.RequireArgument(nameof(newLocation)).NotNull();
            Location = newLocation;
        }

        public AwDeviceLane FindLane(int laneNo)
        {
            // Lane numbers are one-based: with four lanes, 4 maps to index 3, while 0 or 5 throw.
            var index = laneNo - 1;
            if (index < 0 || index >= Lanes.Count)
            {
                throw new DomainValidationException($"Lane {laneNo} does not exist");
            }

            return Lanes[index];
        }

        public AwConveyor FindConveyor(ConveyorId conveyorId)
        {
            var laneIndex = conveyorId.LaneNo - 1;
            var convIndex = conveyorId.ConveyorNo - 1;
            
            // The lane is checked before its conveyors are read, so an out-of-range lane number
            // never reaches the indexer.
            if (laneIndex < 0 || laneIndex >= Lanes.Count)
            {
                throw new DomainValidationException($"Lane {conveyorId.LaneNo} does not exist");
            }

            var lane = Lanes[laneIndex];
            if (convIndex < 0 || convIndex >= lane.Conveyors.Count)
            {
                throw new DomainValidationException(
                    $"ConveyorId {conveyorId.ConveyorNo} for lane {conveyorId.LaneNo} does not exist");
            }

            return lane.Conveyors[convIndex];
        }

        public ConveyorRange FindRange(RangeId rangeId)
        {
            // The conditions short-circuit left to right, so each nested index is read only after
            // the count check before it has passed; a failure throws a model exception rather than
            // the validation exception the other finders use.
            if (rangeId == RangeId.Empty || Lanes.Count < rangeId.LaneNo
                || Lanes[rangeId.LaneNo - 1].Conveyors.Count < rangeId.ConveyorNo
                || Lanes[rangeId.LaneNo - 1].Conveyors[rangeId.ConveyorNo - 1].Ranges.Count < rangeId.RangeNo)
            {
                throw new DomainModelException("Incorrect range");
            }

            return Lanes[rangeId.LaneNo - 1].Conveyors[rangeId.ConveyorNo - 1].Ranges[rangeId.RangeNo - 1];
        }
    }
}
