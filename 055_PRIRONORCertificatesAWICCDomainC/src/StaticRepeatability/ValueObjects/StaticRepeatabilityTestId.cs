using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects
{
    /// <summary>
    /// A static repeatability test runs once per stage, lane, conveyor and weighing range.
    /// </summary>
    public sealed class StaticRepeatabilityTestId : StaticTestId, IComparable<StaticRepeatabilityTestId>
    {
        private StaticRepeatabilityTestId()
        {
        }

        private StaticRepeatabilityTestId(CertificateStage stage, int laneNumber, int conveyorNumber, int rangeNo)
            : base(stage, laneNumber, conveyorNumber)
        {
            RangeNo = rangeNo;
        }

        public int RangeNo { get; private set; }

        public static Result<StaticRepeatabilityTestId, IValidationState> Create(CertificateStage stage, int laneNumber, int conveyorNumber, int rangeNo) =>
            ValidationStateBuilder.Pure(new StaticRepeatabilityTestId(stage, laneNumber, conveyorNumber, rangeNo));

        public static Result<StaticRepeatabilityTestId, IValidationState> Create(string stage, int laneNumber, int conveyorNumber, int rangeNo) =>
            CertificateStage.Create(stage).Bind(s => Create(s, laneNumber, conveyorNumber, rangeNo));

        public int CompareTo(StaticRepeatabilityTestId other)
        {
            var byTest = base.CompareTo(other);
            return byTest != 0 || other is null ? byTest : RangeNo.CompareTo(other.RangeNo);
        }

        public override string ToString() => $"{base.ToString()}; Range: {RangeNo}";

        protected override IEnumerable<object> GetEqualityComponents()
        {
            foreach (var component in base.GetEqualityComponents())
                yield return component;
            yield return RangeNo;
        }
    }
}
