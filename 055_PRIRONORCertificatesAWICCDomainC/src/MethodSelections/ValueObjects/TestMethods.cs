using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// Test methods that may be applied: every choice made and valid on the device.
    /// </summary>
    public sealed class TestMethods : TestMethodsEssence
    {
        private TestMethods() { }

        private TestMethods(TestMethodsEssence essence) : base(essence) { }

        public static Result<TestMethods, IValidationState> Create(TestMethodsEssence essence, DeviceDescriptor deviceDescriptor)
        {
            if (essence == null) throw new ArgumentNullException(nameof(essence));

            return Create(new TestMethodsCandidate
                {
                    IndicationCollectMethod = essence.IndicationCollectMethod.Value?.Name,
                    UseNonAWIControlInstrument = essence.UseNonAWIControlInstrument.Value,
                    LaneTestLoad = essence.LaneTestLoad.Value,
                    ConveyorTestLoad = essence.ConveyorTestLoad.Value
                }, deviceDescriptor, essence)
                .Map(_ => new TestMethods(essence));
        }
    }
}
