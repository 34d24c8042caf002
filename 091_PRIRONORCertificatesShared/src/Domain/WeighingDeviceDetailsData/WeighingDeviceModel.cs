/*
 * Holds one balance's identity, descriptive fields, weighing ranges, location and terminal, and
 * answers lookups over the ranges. The constructor validates every argument and the range list up
 * front, so the range queries can rely on ranges numbered 1 to N in list order with rising
 * capacities. Location and terminal are the only values that can change. Each setter first checks
 * the lock, then raises a cancellable changing event, and only if no handler cancels does it store
 * the value and raise the changed event. Lock turns off further edits to this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Domain.DeviceLocation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData
{
    public class WeighingDeviceModel : IEditable, ILockable
    {
        
        /// <summary>
        /// Starts true, and nothing in this class sets it back once Lock clears it. ValidateLocked
        /// reads it before either setter does anything.
        /// </summary>
        public bool CanEdit { get; private set; } = true;

        public WeighingDeviceModel(
            int deviceId,
            string model,
            string serialNumber,
            DeviceType type,
            MassUnitOfMeasure uom,
            InstrumentType instrumentType,
            DeviceClass deviceClass,
            string alternateModel,
            string manufacturer,
            string assetNumber,
            string altAssetNumber,
            IEnumerable<WeighingDeviceRangeModel> ranges,
            DeviceLocationModel location)
        {
            DeviceId = deviceId.RequireArgument(nameof(deviceId)).GreaterThan(0);
            Model = model.RequireArgument(nameof(model)).NotNullOrEmpty().NotLongerThan(50);
            SerialNumber = serialNumber.RequireArgument(nameof(serialNumber)).NotNullOrEmpty().NotLongerThan(50);
            // Only balances are accepted; any other device type is rejected here.
            Type = type.RequireArgument(nameof(type)).In(DeviceType.Balance);
            WeighingUnitOfMeasure = uom;
            Class = deviceClass;
            InstrumentType = instrumentType.RequireArgument(nameof(instrumentType)).In(InstrumentType.NTEPClassIII, InstrumentType.OIMLClassIII, InstrumentType.Other);
            AlternateModel = alternateModel.RequireArgument(nameof(alternateModel)).NotLongerThan(50);
            Manufacturer = manufacturer.RequireArgument(nameof(manufacturer)).NotLongerThan(30);
            AssetNumber = assetNumber.RequireArgument(nameof(assetNumber)).NotLongerThan(50);
            AlternateAssetNumber = altAssetNumber.RequireArgument(nameof(altAssetNumber)).NotLongerThan(50);
            Location = location.RequireArgument(nameof(location)).NotNull();
            
            // The sequence is materialized once, so the count check, the order checks and the
            // stored collection all work on the same list.
            var rangesList = ranges.RequireArgument(nameof(ranges)).NotNullOrEmpty().Value.ToList();
            
            ValidateRangesCount(rangesList);
            
            Ranges = new IndexableReadOnlyCollection<WeighingDeviceRangeModel>(rangesList);
        }

        public int DeviceId { get; }
        public string Model { get; }
        public string SerialNumber { get; }
        public DeviceClass Class { get; }
        public DeviceType Type { get; }
        public MassUnitOfMeasure WeighingUnitOfMeasure { get; }
        public InstrumentType InstrumentType { get; }
        public string AlternateModel { get; }
        public string Manufacturer { get; }
        public string AssetNumber { get; }
        public string AlternateAssetNumber { get; }
        public IIndexableReadOnlyCollection<WeighingDeviceRangeModel> Ranges { get; }
        public DeviceLocationModel Location { get; private set; }
        public TerminalDataModel Terminal { get; private set; }

        public event EventHandler<ValueChangingEventArgs<DeviceLocationModel>> LocationChanging;
        public event EventHandler<ValueChangedEventArgs<DeviceLocationModel>> LocationChanged;
        public event EventHandler<ValueChangingEventArgs<TerminalDataModel>> TerminalChanging;
        public event EventHandler<ValueChangedEventArgs<TerminalDataModel>> TerminalChanged;

        public void SetLocation(DeviceLocationModel deviceLocation)
        {
            ValidateLocked();
            
            deviceLocation.RequireArgument(nameof(deviceLocation)).NotNull();

            // Handlers of LocationChanging can set Cancel on these args to veto the change; the
            // old location then stays and LocationChanged is not raised.
            var args = deviceLocation.CreateChangingEventArgs();
            LocationChanging?.Invoke(this, args);
            if (!args.Cancel)
            {
                Location = deviceLocation.RequireArgument(nameof(deviceLocation)).NotNull();
                LocationChanged?.Invoke(this, Location.CreateChangedEventArgs());
            }
        }

        public void SetTerminal(TerminalDataModel terminal)
        {
            ValidateLocked();

            // Same veto pattern as SetLocation: a cancelled change leaves Terminal untouched and
            // raises no TerminalChanged.
            var args = terminal.CreateChangingEventArgs();
            TerminalChanging?.Invoke(this, args);

            if (!args.Cancel)
            {
                Terminal = terminal.RequireArgument(nameof(terminal)).NotNull();
                TerminalChanged?.Invoke(this, Terminal.CreateChangedEventArgs());
            }
        }

        private static void ValidateRangesCount(IList<WeighingDeviceRangeModel> ranges)
        {
            ranges.RequireArgument(nameof(ranges)).NotNull();
            // Between one and four ranges are allowed.
            ranges.Count.RequireArgument(nameof(ranges)).GreaterOrEqualTo(1).LessThanOrEqualTo(4);

            // Starting at 0 forces the first capacity above zero, and each later range must exceed
            // the one before: capacities 3, 15, 30 pass, while 3, 15, 15 fails on range 3.
            decimal lastCapacity = 0;
            for (var i = 0; i < ranges.Count; i++)
            {
                // Ranges must be numbered 1, 2, 3 and so on in list order; FindRange depends on
                // this to turn a RangeNo into a list index.
                if(ranges[i].RangeId.RangeNo != i+1)
                    throw new DomainValidationException($"Range {i+1} has incorrect number: {ranges[i].RangeId}");

                if (ranges[i].Capacity.OriginalValue <= lastCapacity)
                    throw new DomainValidationException($"Range {i+1} has incorrect capacity");
                
                lastCapacity = ranges[i].Capacity.OriginalValue;
            }
        }

        /// <summary>
        /// The smallest readability wins, and ties go to the smaller capacity.
        /// </summary>
        public WeighingDeviceRangeModel GetDeviceFinestRangeByReadability()
        {
            return Ranges
                       .OrderBy(r => r.Readability)
                       .ThenBy(r => r.Capacity)
                       .FirstOrDefault() ?? throw new DomainModelException("Unable to find any range in model.");
        }

        /// <summary>
        /// Sorting by readability ascending and capacity descending, then taking the last item,
        /// gives the largest readability and, among equal readabilities, the smallest capacity. For
        /// (0.1, 10), (0.5, 30) and (0.5, 60) it returns (0.5, 30).
        /// </summary>
        public WeighingDeviceRangeModel GetDeviceCoarsestRangeByReadability()
        {
            return Ranges
                       .OrderBy(r => r.Readability)
                       .ThenByDescending(r => r.Capacity)
                       .LastOrDefault() ?? throw new DomainModelException("Unable to find any range in model.");
        }

        public WeighingDeviceRangeModel GetDeviceFinestRangeByCapacity()
        {
            return Ranges
                       .OrderBy(r => r.Capacity)
                       .FirstOrDefault() ?? throw new DomainModelException("Unable to find any range in model.");
        }

        public WeighingDeviceRangeModel GetDeviceCoarsestRangeByCapacity()
        {
            return Ranges
                       .OrderBy(r => r.Capacity)
                       .LastOrDefault() ?? throw new DomainModelException("Unable to find any range in model.");
        }

        /// <summary>
        /// Because capacities rise with the range number, this equals the last range's capacity.
        /// </summary>
        public Numeric GetDeviceMaxCapacity()
        {
            return Ranges.Max(r => r.Capacity);
        }

        /// <summary>
        /// RangeNo 2 maps to Ranges[1]; the check stops numbers above the range count from indexing
        /// past the end.
        /// </summary>
        public WeighingDeviceRangeModel FindRange(WeighingRangeId weighingRangeId)
        {
            if (!RangeExists(weighingRangeId))
                throw new DomainModelException("Incorrect range");
            
            return Ranges[weighingRangeId.RangeNo - 1];
        }

        /// <summary>
        /// Returns the smallest-capacity range that can hold the value, or null when the value
        /// exceeds every capacity. With capacities 3, 15 and 30, a value of 10 gives the 15 range
        /// and 40 gives null.
        /// </summary>
        public WeighingDeviceRangeModel TryFindRangeForValue(decimal value)
        {
            return Ranges
                       .OrderBy(range => range.Capacity)
                       .Where(range => range.Capacity.OriginalValue >= value)
                       .FirstOrDefault();
        }

        /// <summary>
        /// Ranges are filtered on an equal Readability.Precision and ordered by capacity; the
        /// result is empty when none match.
        /// </summary>
        public IEnumerable<WeighingDeviceRangeModel> FindRangesForPrecisionValue(int precision)
        {
            return Ranges.Where(range => range.Readability.Precision == precision).OrderBy(range => range.Capacity);
        }

        /// <summary>
        /// Each readability is converted to decimal and compared exactly; the first match in range
        /// order is returned, or null if there is none.
        /// </summary>
        public WeighingDeviceRangeModel TryFindRangeByReadabilityValue(decimal readabiilty)
        {
            return Ranges.FirstOrDefault(x => (decimal)x.Readability == readabiilty);
        }

        public bool RangeExists(WeighingRangeId range)
        {
            return range != WeighingRangeId.Empty && Ranges.Count >= range.RangeNo;
        }

        /// <summary>
        /// Resolves the id to its range model, then defers to the model overload, so unknown ids
        /// give null instead of throwing.
        /// </summary>
        public WeighingDeviceRangeModel TryFindPreviousRange(WeighingRangeId range)
        {
            return RangeExists(range) ? TryFindPreviousRange(FindRange(range)) : null;
        }

        public WeighingDeviceRangeModel TryFindNextRange(WeighingRangeId range)
        {
            return RangeExists(range) ? TryFindNextRange(FindRange(range)) : null;
        }

        public WeighingDeviceRangeModel TryFindPreviousRange(WeighingDeviceRangeModel range)
        {
            if (range == null) return null;

            // IndexOf relies on reference equality, because the range class does not override
            // Equals. A range from another device gives -1 and so null, and the first range has no
            // previous one.
            var index = Ranges.ToList().IndexOf(range);
            return index > 0 ? Ranges.ElementAt(index-1) : null;
        }

        public WeighingDeviceRangeModel TryFindNextRange(WeighingDeviceRangeModel range)
        {
            if (range == null) return null;

            var index = Ranges.ToList().IndexOf(range);
            // Null when the range is absent or already last, for example index 2 of 3 ranges.
            return index >= 0 && index < Ranges.Count - 1 ? Ranges.ElementAt(index + 1) : null;
        }

        /// <summary>
        /// Only stops edits to this object's location and terminal; the range models keep their own
        /// lock state.
        /// </summary>
        public void Lock()
        {
            CanEdit = false;
        }

        private void ValidateLocked()
        {
            if (!CanEdit) throw new DomainValidationException("Cannot modify device after it has been locked");
        }
    }
}
