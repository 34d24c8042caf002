using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The standard deviation tolerance CwPv's dynamic weight screen asks of the shipped lookup (its view models need
    /// WPF: asked as it asks), for a 500 g package on a checkweigher read in 0.5 g; the screen fails a row whose
    /// standard deviation is over it.
    /// </summary>
    [Collection("Dkd")]
    public class CwPvStandardDeviationTolerancesTests
    {
        [Fact]
        public void A_package_s_dynamic_weight_tolerance_is_a_share_of_its_load_or_a_fixed_value_by_band()
        {
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            ModuleHost.Certificate<NorreRo.Dkd.Models.IDkdCertificate>(new NorreRo.Dkd.Installers.CertificateInstaller());
            var tolerances = Proxy.Current.Get<IStandardDeviationTolerancesProcess>();

            // OIML, class XIII(1), in g: 300 g < 500 g <= 500 g takes 0.16 % of the load, 0.8 g (not a fixed value).
            var oiml = tolerances.GetMaxDeviation(500, "g", "XIII(1)", Specification.OIML);
            Assert.False(oiml.Item3);
            Assert.Equal(0.8, oiml.Item2 / 100 * 500, 9);
            // 60 g is in the fixed band 50 g < m <= 100 g: 0.24 g.
            Assert.Equal(0.24, tolerances.GetMaxDeviation(60, "g", "XIII(1)", Specification.OIML).Item2, 9);

            // EN 45501 counts the load in d (500 g / 0.5 g = 1000 d, class III's 1 d band): 0.5 g.
            Assert.Equal(0.5, tolerances.GetMaxDeviation(500 / 0.5, "III", Specification.EN45501).Item2 * 0.5, 9);
        }
    }
}
