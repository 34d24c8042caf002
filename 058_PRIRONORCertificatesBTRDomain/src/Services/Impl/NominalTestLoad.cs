using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Impl
{
    /// <summary>
    /// A test load given by its nominal value alone, before any weights are picked for it (so it is not filled).
    /// </summary>
    public sealed class NominalTestLoad : ValueObject, ITestLoad
    {
        public NominalTestLoad(RangedNumeric testLoadValue) => TestLoadValue = testLoadValue;

        public RangedNumeric TestLoadValue { get; }
        public Numeric? Cmv => null;
        public bool Filled => false;
        public IReadOnlyCollection<WeightId> UsedWeightIds { get; } = new WeightId[0];

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TestLoadValue;
        }
    }
}
