/*
 * Builds default dynamic-weight test loads and a default test count from a certificate.
 * GetDefaultTestLoads makes one entry per index from 0 to 9. Each entry gets the device's maximum
 * capacity as its maximum and zero as its minimum. Load, product, product number, speed and
 * weighing count are copied from the spec at the same zero-based index when ShouldUse is set and
 * that spec exists. Otherwise they are set to zeros and empty strings. TestPoint here is
 * zero-based, unlike the corner-load default.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.Calculations
{
    public interface IDynamicWeightCalculations
    {
        IList<DynamicWeightTestLoad> GetDefaultTestLoads(ICwPvCertificate certificate);
        int GetDefaultTestNumber(ICwPvCertificate currentCertificate);
    }
}

namespace NorreRo.CwPv.Calculations.Impl
{
    internal class DynamicWeightCalculations : IDynamicWeightCalculations
    {
        private static double GetMaxTestLoad(ICwPvCertificate certificate)
        {
            return certificate.Device.GetMaxCapacity();
        }

        private static double GetMinTestLoad()
        {
            return 0;
        }

        public IList<DynamicWeightTestLoad> GetDefaultTestLoads(ICwPvCertificate certificate)
        {
            var testLoads = new List<DynamicWeightTestLoad>();
            // The loop always yields exactly ten entries, whatever the spec count. Specs at index
            // 10 or beyond are never read, and missing ones produce blank entries.
            for (var i = 0; i < 10; i++)
            {
                var maxTestLoad = GetMaxTestLoad(certificate);
                var minTestLoad = GetMinTestLoad();
                double? tolerance = null;

                var testLoad = new DynamicWeightTestLoad
                {
                    TestPoint = i,
                    Min = minTestLoad,
                    Max = maxTestLoad,
                    Tolerance = tolerance
                };

                // The index y is compared with the loop index i, so i = 3 picks the fourth spec.
                // With fewer than four specs it picks nothing.
                var specification = certificate.Specification
                    .DynamicWeightSpecs
                    .Where((x, y) => i == y).FirstOrDefault();

                if (certificate.Specification.ShouldUse && specification != null)
                {
                    // Each nullable spec value is replaced by 0 when it has no value, so a spec
                    // with no load still gives a zero load.
                    testLoad.Load = specification.TestLoad.HasValue ? specification.TestLoad.Value : 0;
                    testLoad.Product = specification.Product;
                    testLoad.ProductNumber = specification.ProductNumber;
                    testLoad.Speed = specification.Speed.HasValue ? specification.Speed.Value : 0;
                    // The weighing count is cast to int after the null check, with 0 used when it
                    // is absent.
                    testLoad.NumberOfWeighings = (int) (specification.NumberOfWeighings.HasValue ? specification.NumberOfWeighings.Value : 0);
                }
                else
                {
                    testLoad.Load = 0;
                    testLoad.Product = string.Empty;
                    testLoad.ProductNumber = string.Empty;
                    testLoad.Speed = 0;
                    testLoad.NumberOfWeighings = 0;
                }

                testLoads.Add(testLoad);
            }

            return testLoads;
        }

        /// <summary>
        /// Returns the spec count but at least 1. For example, 0 specs give 1 and 4 specs give 4.
        /// </summary>
        public int GetDefaultTestNumber(ICwPvCertificate currentCertificate)
        {
            return currentCertificate.Specification.DynamicWeightSpecs.Count == 0
                ? 1
                : currentCertificate.Specification.DynamicWeightSpecs.Count;
        }
    }
}
