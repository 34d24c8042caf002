/*
 * Holds four belt figures for a test article: the specified belt speed, the specified throughput,
 * and the selected and measured belt speeds. Each value is checked and wrapped as a Numeric with
 * one decimal place when the struct is built. Equality and hashing compare all four values.
 */
using System;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
    /// <summary>
    /// Immutable value type. Note that default(BeltCharacteristics) never runs the constructor, so
    /// it carries unchecked default Numeric members.
    /// </summary>
    public readonly struct BeltCharacteristics : IEquatable<BeltCharacteristics>
    {
        public BeltCharacteristics(decimal specifiedBeltSpeed, 
            decimal specifiedThroughput,
            decimal selectedBeltSpeed, 
            decimal measuredBeltSpeed)
        {
            // Each argument runs through the same fluent chain, with bounds 0.1 and 999.9 and a
            // precision of 1. The checked value and the raw input are equal, and both go into the
            // Numeric, so no rounding happens here.
            SpecifiedBeltSpeed = new Numeric((decimal)specifiedBeltSpeed.RequireArgument(nameof(SpecifiedBeltSpeed)).GreaterThan(0.1M).LessThan(999.9M).PrecisionLessThanOrEqual(1), specifiedBeltSpeed, 1);
            SpecifiedThroughput = new Numeric((decimal)specifiedThroughput.RequireArgument(nameof(SpecifiedThroughput)).GreaterThan(0.1M).LessThan(999.9M).PrecisionLessThanOrEqual(1), specifiedThroughput, 1);
            SelectedBeltSpeed = new Numeric((decimal)selectedBeltSpeed.RequireArgument(nameof(SelectedBeltSpeed)).GreaterThan(0.1M).LessThan(999.9M).PrecisionLessThanOrEqual(1), selectedBeltSpeed, 1);
            MeasuredBeltSpeed = new Numeric((decimal)measuredBeltSpeed.RequireArgument(nameof(MeasuredBeltSpeed)).GreaterThan(0.1M).LessThan(999.9M).PrecisionLessThanOrEqual(1), measuredBeltSpeed, 1);
        }
        
        public Numeric SpecifiedBeltSpeed { get; }
        
        public Numeric SpecifiedThroughput { get; }
        
        public Numeric SelectedBeltSpeed { get; }
        
        public Numeric MeasuredBeltSpeed { get; }

        public bool Equals(BeltCharacteristics other)
        {
            // Equality relies on the == operator of Numeric for each of the four members.
            // GetHashCode combines the same four members, in a fixed order.
            return other.MeasuredBeltSpeed == MeasuredBeltSpeed &&
                   other.SelectedBeltSpeed == SelectedBeltSpeed &&
                   other.SpecifiedBeltSpeed == SpecifiedBeltSpeed &&
                   other.SpecifiedThroughput == SpecifiedThroughput;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            // Requires the exact runtime type, so only a boxed BeltCharacteristics can compare
            // equal to this instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            
            return Equals((BeltCharacteristics) obj);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode(SpecifiedBeltSpeed, SpecifiedThroughput, SelectedBeltSpeed, MeasuredBeltSpeed);
        }

        public static bool operator ==(BeltCharacteristics left, BeltCharacteristics right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(BeltCharacteristics left, BeltCharacteristics right)
        {
            return !(left == right);
        }
    }
}
