/*
 * Compares weight set entities by Id alone through one shared instance. Two nulls are equal, null
 * against non-null is not, and a null entity hashes to zero.
 */
namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    using System.Collections.Generic;

    public class WeightSetNumberEqualityComparer :
        IEqualityComparer<WeightSetEntity>
    {
        public static readonly WeightSetNumberEqualityComparer Instance = new WeightSetNumberEqualityComparer();

        private WeightSetNumberEqualityComparer()
        {
        }

        public bool Equals(WeightSetEntity x, WeightSetEntity y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null))
            {
                return false;
            }

            if (ReferenceEquals(y, null))
            {
                return false;
            }

            // Distinct instances with the same Id count as equal whatever their other fields.
            // GetHashCode hashes that same Id, which keeps hashed collections consistent.
            return x.Id == y.Id;
        }

        public int GetHashCode(WeightSetEntity obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return 0;
            }

            return obj.Id.GetHashCode();
        }
    }
}
