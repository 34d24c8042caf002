/*
 * Describes an article's length, width and height as plain decimals. Values not greater than zero
 * are rejected at construction, and instances compare equal by all three dimensions.
 */
using System;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article
{
    public struct PhysicalDimension : IEquatable<PhysicalDimension>
    {
        public PhysicalDimension(decimal length, decimal width, decimal height)
        {
            // All three checks run before any property is set, and the argument names passed are
            // the property names. A default(PhysicalDimension) skips these checks and has all
            // three dimensions at zero.
            length.RequireArgument(nameof(Length)).GreaterThan(0);
            width.RequireArgument(nameof(Width)).GreaterThan(0);
            height.RequireArgument(nameof(Height)).GreaterThan(0);
            Length = length;
            Width = width;
            Height = height;
        }

        public decimal Length { get; }
        
        public decimal Width { get; }
        
        public decimal Height { get; }

        public bool Equals(PhysicalDimension other)
        {
            // Decimal == ignores trailing zeros, so a length of 2.0 equals 2.00. Decimal hash
            // codes follow the same rule, so equal instances still hash alike.
            return other.Length == Length && other.Width == Width && other.Height == Height;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }
            
            return Equals((PhysicalDimension) obj);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.GetHashCode(Length, Width, Height);
        }

        public static bool operator ==(PhysicalDimension left, PhysicalDimension right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PhysicalDimension left, PhysicalDimension right)
        {
            return !(left == right);
        }
    }
}
