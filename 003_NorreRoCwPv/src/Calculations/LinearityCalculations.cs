/*
 * Builds the five default linearity test loads from a certificate. Each entry takes the device's
 * maximum capacity as its maximum and zero as its minimum. Its load comes from the linearity spec
 * at the matching position, or 0 when specs are not in use or missing. All entries share one
 * readability value: the specification's static test readability, or the device readability when
 * that is null. Tolerance stays null.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.CwPv.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CwPv.Calculations
{
    public interface ILinearityCalculations
    {
        IList<TestLoad> GetDefaultTestLoads(ICwPvCertificate certificate);
    }
}

namespace NorreRo.CwPv.Calculations.Impl
{
    internal class LinearityCalculations : ILinearityCalculations
    {
        private readonly IWeightUnitConversion _conversion;
        private readonly IWeightSelection _weightSelection;
        private readonly IWeightDetailsProcess _weightDetails;

        public LinearityCalculations(IWeightUnitConversion conversion, IWeightSelection weightSelection,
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
        /// Position is 1-based and maps to index position - 1. The result is 0 unless ShouldUse is
        /// set and a spec with a non-null TestLoad exists there.
        /// </summary>
        private static double GetTestLoad(ICwPvCertificate certificate, int position)
        {
            var specification = certificate.Specification
                .LinearitySpecs
                .Where((x, i) => i == position - 1)
                .FirstOrDefault();

            return certificate.Specification.ShouldUse && specification != null
                ? specification.TestLoad == null ? 0 : specification.TestLoad.GetValueOrDefault()
                : 0;
        }

        public IList<TestLoad> GetDefaultTestLoads(ICwPvCertificate certificate)
        {
            var testLoads = new List<TestLoad>();
            // Computed once before the loop, so every entry carries the same readability.
            var readability = certificate.Specification.StaticTestReadability ?? certificate.Device.GetReadability();

            // Always exactly five entries, and specs after the fifth are ignored. TestPoint is the
            // zero-based i, while GetTestLoad gets i + 1. So TestPoint 0 carries the first spec's
            // load.
            for (var i = 0; i < 5; i++)
            {
                var maxTestLoad = GetMaxTestLoad(certificate);
                var minTestLoad = GetMinTestLoad();
                var testLoad = GetTestLoad(certificate, i + 1);
                double? tolerance = null;

                testLoads.Add(
                    new TestLoad
                    {
                        TestPoint = i,
                        Load = testLoad,
                        Min = minTestLoad,
                        Max = maxTestLoad,
                        Tolerance = tolerance,
                        Readability = readability
                    });
            }

            return testLoads;
        }
    }
}
