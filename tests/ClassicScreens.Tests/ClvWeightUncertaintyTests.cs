using System;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The weights' share of a CLV certificate's uncertainty: the worst class's OIML R 111 maximum
    /// permissible error at the load, over √3 (the same values as ALROLIA's and VSC's).
    /// </summary>
    [Collection("CLV")]
    public class ClvWeightUncertaintyTests
    {
        [Fact]
        public void A_weight_class_s_error_is_OIML_R_111_s_share_of_the_load()
        {
            ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
            var components = NorreRo.Core.Proxy.Current.Get<NorreRo.CLV.Calculations.IUncertaintyComponents>();

            // At 1000 kg: F1 5 g, M1 50 g, M2 160 g.
            Assert.Equal(0.005, components.GetUncertaintyOfTestWeights(new[] { "E2", "F1" }, 1000) * Math.Sqrt(3), 9);
            Assert.Equal(0.05, components.GetUncertaintyOfTestWeights(new[] { "F1", "M1" }, 1000) * Math.Sqrt(3), 9);
            Assert.Equal(0.16, components.GetUncertaintyOfTestWeights(new[] { "M2" }, 1000) * Math.Sqrt(3), 9);
        }
    }
}
