using System.Collections.Generic;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects
{
    /// <summary>
    /// Two ranges configure the instrument alike when number, capacity, d, e and high resolution agree.
    /// </summary>
    public sealed class RangeConfigurationComparer : IEqualityComparer<Range>
    {
        public bool Equals(Range x, Range y) =>
            ReferenceEquals(x, y) || (x != null && y != null && Equals(x.Id, y.Id) && x.Capacity == y.Capacity
                                      && x.D == y.D && x.E == y.E && x.HighResolutionValue == y.HighResolutionValue);

        public int GetHashCode(Range obj) => obj == null ? 0 : (obj.Capacity, obj.D, obj.E, obj.HighResolutionValue).GetHashCode();
    }
}
