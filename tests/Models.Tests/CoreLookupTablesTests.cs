using System;
using Classic.Tests;
using NorreRo.Core;
using NorreRo.Core.LookupFiles;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.CwPv.Models;
using Xunit;

namespace Models.Tests
{
    /// <summary>
    /// The core's lookup tables the program ships (LookupFiles beside it), through the processes its
    /// core registry registers, once a classic certificate (CwPv's) has started the container.
    /// </summary>
    public class CoreLookupTablesTests
    {
        static CoreLookupTablesTests()
        {
            var folder = System.IO.Path.Combine(AppContext.BaseDirectory, "LookupFiles");
            VerificationTolerances.AdditionalLookupFolder = folder;
            VerificationTolerances.ResetInstance();
            NominalUom.AdditionalLookupFolder = folder;
            NominalUom.ResetInstance();
        }

        public CoreLookupTablesTests() => ClassicHost.Certificate<CwPvCertificate>(ClassicHost.Item("CWPV"));

        /// <summary>
        /// CwPv's dynamic mean-value limit asks R 51 by name for class XIII: 500 e is the last load of
        /// the 0.5 e band, past 2000 e it is 1.5 e, and in service twice that.
        /// </summary>
        [Fact]
        public void The_r51_mean_value_limit_takes_its_load_band_and_twice_that_in_service()
        {
            var tolerances = Proxy.Current.Get<IVerificationTolerancesProcess>();
            Assert.Equal(0.5, tolerances.GetMultiplier(500, "XIII", "R51", ToleranceDivision.Verify));
            Assert.Equal(1, tolerances.GetMultiplier(500.1, "XIII", "R51", ToleranceDivision.Verify));
            Assert.Equal(3, tolerances.GetMultiplier(2500, "XIII", "R51", ToleranceDivision.InService));
        }

        /// <summary>
        /// Dkd shows a gram balance's uncertainty in mg, one digit finer than the readability: 0.01 g
        /// gives 0.001 g, which divided by the factor is 1 mg.
        /// </summary>
        [Fact]
        public void A_gram_balance_counts_its_uncertainty_in_milligrams()
        {
            var lower = Proxy.Current.Get<INominalUomProcess>().GetLowerUom("g", "Metric");
            Assert.Equal("mg", lower.Item1);
            Assert.Equal(1, 0.01 * 0.1 / lower.Item2, 9);
        }
    }
}
