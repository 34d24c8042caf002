/*
 * Top-level test status DTO plus the static-side nesting. TestStatusDto combines the overall
 * static and dynamic statuses, a flag for whether the dynamic articles are calibrated, and
 * per-lane lists for both tests. Static lanes break down into conveyors and then into per-range
 * statuses, matching the dynamic chain of lane, conveyor and article.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests
{
    public class TestStatusDto
    {
        public TestStatus StaticTestStatus { get; set; }

        public TestStatus DynamicTestStatus { get; set; }

        public bool DynamicArticlesCalibrated { get; set; }

        public IReadOnlyCollection<StaticLaneTestStatus> StaticLanesStatuses { get; set; }
        public IReadOnlyCollection<DynamicLaneTestStatus> DynamicLanesStatuses { get; set; }
    }

    public class StaticLaneTestStatus
    {
        public int LaneNo { get; set; }
        public TestStatus Status { get; set; }
        public IReadOnlyCollection<StaticConveyorTestStatus> Conveyors { get; set; }
    }

    public class StaticConveyorTestStatus
    {
        public ConveyorId ConveyorId { get; set; }
        public TestStatus Status { get; set; }
        
        public IReadOnlyCollection<StaticRangeTestStatus> RangeTestStatuses { get; set; }
    }

    public class StaticRangeTestStatus
    {
        public RangeId RangeId { get; set; }
        public TestStatus Status { get; set; }
    }

    /// <summary>
    /// As-found and as-left results of the static test, the counterpart of DynamicTestStatus.
    /// </summary>
    public class StaticTestStatus
    {
        public TestStatus AsFoundStatus { get; set; }
        public TestStatus AsLeftStatus { get; set; }
    }

}
