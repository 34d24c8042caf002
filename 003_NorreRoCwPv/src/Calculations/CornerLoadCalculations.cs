/*
 * Builds the single default test load for a corner-load test from a certificate.
 * GetDefaultTestLoad sets the maximum to the device's maximum capacity and the minimum to zero.
 * The load comes from the first entry of the specification's static corner-load specs. Readability
 * is the specification's static test readability, or the device readability when that is null.
 * Tolerance is left null.
 */
using System.Linq;
using NorreRo.CwPv.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.Calculations
{
    public interface ICornerLoadCalculations
    {
        TestLoad GetDefaultTestLoad(ICwPvCertificate certificate);
    }
}

namespace NorreRo.CwPv.Calculations.Impl
{
    internal class CornerLoadCalculations : ICornerLoadCalculations
    {
        private readonly IWeightUnitConversion _conversion;
        private readonly IWeightSelection _weightSelection;
        private readonly IWeightDetailsProcess _weightDetails;

        public CornerLoadCalculations(IWeightUnitConversion conversion, IWeightSelection weightSelection,
            IWeightDetailsProcess weightDetails)
        {
            _conversion = conversion;
            _weightSelection = weightSelection;
            _weightDetails = weightDetails;
        }

        private static double GetMaxTestLoad(ICwPvCertificate certificate)
        {
            return certificate.Device.GetMaxCapacity();
        }

        private static double GetMinTestLoad()
        {
            return 0;
        }

        /// <summary>
        /// Position is 1-based: the indexed Where keeps only index position - 1, so position 1
        /// selects element 0. The result is 0 when ShouldUse is false, when no spec exists at that
        /// position, or when its TestLoad is null.
        /// </summary>
        private static double GetTestLoad(ICwPvCertificate certificate, int position)
        {
            var specification = certificate.Specification
                .StaticCornerLoadSpecs
                .Where((x, i) => i == position - 1).FirstOrDefault();

            return certificate.Specification.ShouldUse && specification != null
                ? specification.TestLoad == null ? 0 : specification.TestLoad.GetValueOrDefault()
                : 0;
        }

        public TestLoad GetDefaultTestLoad(ICwPvCertificate certificate)
        {
            var maxTestLoad = GetMaxTestLoad(certificate);
            var minTestLoad = GetMinTestLoad();
            var testLoad = GetTestLoad(certificate, 1);
            double? tolerance = null;
            // The ?? falls back to the device readability only when the specification value is
            // null.
            var readability = certificate.Specification.StaticTestReadability ?? certificate.Device.GetReadability();

            // TestPoint is fixed at 1, matching the position passed to GetTestLoad above.
            return new TestLoad
            {
                TestPoint = 1,
                Load = testLoad,
                Min = minTestLoad,
                Max = maxTestLoad,
                Tolerance = tolerance,
                Readability = readability
            };
        }
    }
}
