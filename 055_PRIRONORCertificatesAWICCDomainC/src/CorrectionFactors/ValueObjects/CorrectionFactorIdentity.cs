using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects
{
    /// <summary>
    /// A correction factor is kept per lane and conveyor.
    /// </summary>
    public sealed class CorrectionFactorIdentity : ValueObject, IComparable<CorrectionFactorIdentity>
    {
        private CorrectionFactorIdentity()
        {
        }

        private CorrectionFactorIdentity(int laneNumber, int conveyorNumber)
        {
            LaneNumber = laneNumber;
            ConveyorNumber = conveyorNumber;
        }

        public int LaneNumber { get; private set; }

        public int ConveyorNumber { get; private set; }

        public static Result<CorrectionFactorIdentity, IValidationState> Create(int laneNumber, int conveyorNumber) =>
            ValidationStateBuilder.Pure(new CorrectionFactorIdentity(laneNumber, conveyorNumber));

        public int CompareTo(CorrectionFactorIdentity other)
        {
            if (other is null) return 1;
            var byConveyor = ConveyorNumber.CompareTo(other.ConveyorNumber);
            return byConveyor != 0 ? byConveyor : LaneNumber.CompareTo(other.LaneNumber);
        }

        public override string ToString() => $"Lane: {LaneNumber}; Conveyor: {ConveyorNumber}";

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LaneNumber;
            yield return ConveyorNumber;
        }
    }
}
