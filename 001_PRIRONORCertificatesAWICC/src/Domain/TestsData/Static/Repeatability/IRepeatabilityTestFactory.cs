/*
 * Declares creation of repeatability tests, keyed by a Guid and a static test id, and of
 * repeatability indications, keyed by a Guid alone. Each comes in two overloads, with or without a
 * domain event dispatcher, and every overload is given a repeatability rounding service.
 */
using System;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability
{
   public interface IRepeatabilityTestFactory
   {
      RepeatabilityTestModel CreateRepeatabilityTest(Guid id,
         StaticTestId testId,
         IRepeatabilityRoundingService roundingService);

      RepeatabilityTestModel CreateRepeatabilityTest(Guid id,
         StaticTestId testId,
         IAnyEventDispatcher domainEventDispatcher,
         IRepeatabilityRoundingService roundingService);

      RepeatabilityTestIndicationModel CreateRepeatabilityIndication(Guid id,
         IRepeatabilityRoundingService roundingService);

      RepeatabilityTestIndicationModel CreateRepeatabilityIndication(Guid id,
         IAnyEventDispatcher domainEventDispatcher,
         IRepeatabilityRoundingService roundingService);
   }
}
