/*
 * Status-change notification scoped to one article on one conveyor at one certificate stage. Its
 * Status comes from TestStatusChangedEvent.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.AWICC.SharedTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Events.Tests.DynamicTest
{
    public class ArticleDynamicTestsStatusChanged : TestStatusChangedEvent
    {
        public ConveyorId ConveyorId { get; set; }
        public Guid ArticleId { get; set; }
        public CertificateStage Stage { get; set; }
    }
}
