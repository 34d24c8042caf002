/*
 * Status DTOs for the dynamic test, nested from the whole test down to lane, conveyor and article.
 * DynamicTestStatus carries the as-found and as-left results. Each lane holds its conveyors, and
 * each conveyor holds one status per article, keyed by the article's Guid.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests
{
    public class DynamicTestStatus
    {
        public TestStatus AsFoundStatus { get; set; }
        public TestStatus AsLeftStatus { get; set; }
    }

    public class DynamicLaneTestStatus
    {
        public int LaneNo { get; set; }
        public TestStatus Status { get; set; }
        public IReadOnlyCollection<DynamicConveyorTestStatus> Conveyors { get; set; }
    }

    public class DynamicConveyorTestStatus
    {
        public ConveyorId ConveyorId { get; set; }
        public TestStatus Status { get; set; }
        
        public IReadOnlyCollection<ArticleTestStatus> ArticleTestStatuses { get; set; }
    }

    public class ArticleTestStatus
    {
        public TestStatus Status { get; set; }
        public Guid ArticleId { get; set; }
    }

}
