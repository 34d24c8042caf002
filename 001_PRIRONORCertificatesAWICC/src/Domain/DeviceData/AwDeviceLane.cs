/*
 * A weighing lane with a lane number from 1 to 16, scale dimensions and between one and three
 * conveyors. The lane number and conveyor count are checked at construction, and the conveyor
 * collection is fixed. PED and the scale dimensions stay settable afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.DeviceData
{
    public class AwDeviceLane
    {
        public AwDeviceLane(int laneNo, decimal scaleWidth, decimal scaleLength, IEnumerable<AwConveyor> conveyors)
        {
            LaneNo = laneNo.RequireArgument(nameof(LaneNo)).GreaterOrEqualTo(1).LessThanOrEqualTo(16);
            ScaleWidth = scaleWidth;
            ScaleLength = scaleLength;
            // The conveyors are materialized once, so the count check and the stored collection
            // see the same items.
            var waitVerifyMultipleConveyors = conveyors.RequireArgument(nameof(Conveyors)).NotNull().GetValue().ToList();
            // For example, passing four conveyors, or none, fails this check.
            waitVerifyMultipleConveyors.Count.RequireArgument(nameof(Conveyors)).GreaterOrEqualTo(1).LessThanOrEqualTo(3);
            Conveyors = new IndexableReadOnlyCollection<AwConveyor>(waitVerifyMultipleConveyors);
        }

        public int LaneNo { get; }
        public IIndexableReadOnlyCollection<AwConveyor> Conveyors { get; }
        public LanePED PED { get; set; }
        public decimal ScaleWidth { get; set; }
        public decimal ScaleLength { get; set; }
    }
}
