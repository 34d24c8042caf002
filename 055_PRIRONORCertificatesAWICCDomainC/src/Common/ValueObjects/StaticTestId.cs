using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Identity of a static test: the certificate stage, the lane and the conveyor it runs on.
    /// </summary>
    public class StaticTestId : ValueObject, IComparable<StaticTestId>
    {
        protected StaticTestId()
        {
        }

        protected StaticTestId(CertificateStage stage, int laneNumber, int conveyorNumber)
        {
            Stage = stage;
            LaneNumber = laneNumber;
            ConveyorNumber = conveyorNumber;
        }

        public CertificateStage Stage { get; private set; }

        public int LaneNumber { get; private set; }

        public int ConveyorNumber { get; private set; }

        public static Result<StaticTestId, IValidationState> Create(CertificateStage stage, int laneNumber, int conveyorNumber) =>
            ValidationStateBuilder.Pure(new StaticTestId(stage, laneNumber, conveyorNumber));

        public static Result<StaticTestId, IValidationState> Create(string stage, int laneNumber, int conveyorNumber) =>
            CertificateStage.Create(stage).Bind(s => Create(s, laneNumber, conveyorNumber));

        public int CompareTo(StaticTestId other)
        {
            if (other is null) return 1;
            var byStage = (Stage?.Id ?? 0).CompareTo(other.Stage?.Id ?? 0);
            if (byStage != 0) return byStage;
            var byConveyor = ConveyorNumber.CompareTo(other.ConveyorNumber);
            return byConveyor != 0 ? byConveyor : LaneNumber.CompareTo(other.LaneNumber);
        }

        public override string ToString() => $"{Stage?.Name}; Lane: {LaneNumber}; Conveyor: {ConveyorNumber}";

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Stage;
            yield return LaneNumber;
            yield return ConveyorNumber;
        }
    }
}
