/*
 * Records whether a pre-test runs and how many points it uses, compared by value through
 * IEquatable.
 */
using System;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class PreTest : IEquatable<PreTest>
    {
        public int? NumberOfPreTestPoints { get; set; }
        public bool PerformPreTest { get; set; }

        #region Equality

        public bool Equals(PreTest other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals boxes both counts, so two nulls match and a null never
            // equals a set count.
            return PerformPreTest == other.PerformPreTest
                && Equals(NumberOfPreTestPoints, other.NumberOfPreTestPoints);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PreTest);
        }

        public override int GetHashCode()
        {
            // A null count contributes 0; e.g. PerformPreTest true with no count gives 1*397 ^ 0 =
            // 397.
            return PerformPreTest.GetHashCode()*397 ^
                   (NumberOfPreTestPoints != null
                       ? NumberOfPreTestPoints.GetHashCode()
                       : 0);
        }
        #endregion
    }
}
