/*
 * Describes where a calibration weight is taken, either a conveyor identified by its ConveyorId or
 * an external scale. Instances cannot change after construction and compare by value on both
 * fields, so two separately built instances with the same values are equal and hash alike.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using System;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel
{
    public class DTLCTarget : IEquatable<DTLCTarget>
    {
        public DTLCTarget(ConveyorId targetConveyorId, bool useExternalScale)
        {
            TargetConveyorId = targetConveyorId;
            UseExternalScale = useExternalScale;
        }

        public ConveyorId TargetConveyorId { get; }
        public bool UseExternalScale { get; }

        /// <summary>
        /// Both static fields hold the same values but are separate objects; they still compare
        /// equal by value.
        /// </summary>
        public static readonly DTLCTarget ExternalScaleTarget = new DTLCTarget(ConveyorId.Empty, true);
        public static readonly DTLCTarget ExternalScale = new DTLCTarget(ConveyorId.Empty, true);

        public bool Equals(DTLCTarget other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return TargetConveyorId.Equals(other.TargetConveyorId)
                && UseExternalScale == other.UseExternalScale;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Exact type check, so an instance of a derived type never equals a DTLCTarget.
            if (obj.GetType() != GetType())
                return false;

            return Equals((DTLCTarget)obj);
        }

        /// <summary>
        /// Combines both fields, multiplying the conveyor hash by 397 before the XOR, so equal
        /// targets always get equal hashes.
        /// </summary>
        public override int GetHashCode() => TargetConveyorId.GetHashCode() * 397 ^ UseExternalScale.GetHashCode();
        /// <summary>
        /// Static object.Equals returns true for two nulls and false for exactly one, and otherwise
        /// calls the overridden Equals, so == never throws on null.
        /// </summary>
        public static bool operator ==(DTLCTarget left, DTLCTarget right) => Equals(left, right);
        public static bool operator !=(DTLCTarget left, DTLCTarget right) => !Equals(left, right);
    }
}
