/*
 * Represents one conveyor of a lane: its id, instrument type and a fixed, indexable list of its
 * weighing ranges.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class AwConveyor
    {
        public AwConveyor(ConveyorId conveyorId, InstrumentType instrumentType, IEnumerable<ConveyorRange> ranges)
        {
            ConveyorId = conveyorId;
            InstrumentType = instrumentType;
            
            // The ranges are copied into a list once, which also runs any lazy sequence passed in,
            // so the count check and the stored collection see the same items.
            var rangesSource = ranges.RequireArgument(nameof(Ranges)).NotNull().GetValue().ToList();
            // A conveyor must have between one and four ranges inclusive.
            rangesSource.Count.RequireArgument(nameof(Ranges)).GreaterOrEqualTo(1).LessThanOrEqualTo(4);
            Ranges = new IndexableReadOnlyCollection<ConveyorRange>(rangesSource);
        }

        public ConveyorId ConveyorId { get; }

        public InstrumentType InstrumentType { get; }

        public IIndexableReadOnlyCollection<ConveyorRange> Ranges { get; }
    }
}
