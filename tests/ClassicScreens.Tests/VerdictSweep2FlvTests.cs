using System;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.FLV.ViewModels;
using NorreRo.FLV.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary> FLV's verdicts judged on their limits, as its screens judge and file them. </summary>
    [Collection("FLV")]
    public class VerdictSweep2FlvTests : IDisposable
    {
        private readonly ILanguageInstance _language = LanguageInstance.Current;

        public void Dispose() => typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, _language);

        /// <summary>
        /// The repeatability screen of a 15 kg scale (e = 0.01 kg, class III, periodic inspection: 2 e = 0.02 kg at
        /// 10 kg) by the four-load (change-point) method: the readings' results I + e/2 - delta are 9.996, 10.019 and
        /// 10.010 kg (each within its MPE, one below and two above the load), 0.023 kg apart, past the MPE, so the
        /// test fails and the certificate records it; the spread was taken of the bare indications (10.00 to 10.02,
        /// on the limit) and passed the test.
        /// </summary>
        [Fact]
        public void A_four_load_repeatability_is_judged_on_the_spread_of_its_results_and_fails_past_its_mpe()
        {
            _ = XrScResumeTests.Wpf.Value;
            if (!ModuleHost.Container.Kernel.HasComponent("FLV-MACHINE"))
                ModuleHost.Container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(
                    new FlvResumeTests.Machine())).Named("FLV-MACHINE").IsDefault());
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, new WpfNames.English());
            // A copy of the module's certificate (the container's one is shared by the FLV tests).
            var certificate = ModuleHost.Reloaded<FLVCertificate>(FlvWeighingTestsTests.NewCertificate(TypeOfInspection.Periodic));
            var screen = new RepeatabilityViewModel(certificate, "Repeatability");
            screen.InitializeViewModel();
            var test = (RepeatabilityTestViewModel)screen.GetTests().Single();
            test.Method = test.Methods.Single(x => x.Value == FlvTestMethod.FourLoad);
            test.WeightApplied = 10;
            foreach (var (reading, indication, delta) in test.Readings.Zip(new[] { (10.00, 0.009), (10.02, 0.006), (10.01, 0.005) }, (r, x) => (r, x.Item1, x.Item2)))
                (reading.Indication, reading.Delta) = (indication, delta);

            Assert.Equal(0.02, test.MPE, 6);
            Assert.All(test.Readings, r => Assert.Equal(IndicationResult.Pass, r.Result));
            Assert.Equal(0.023, test.Range.Value, 6);
            Assert.Equal((IndicationResult.Fail, IndicationResult.Fail), (test.RangeResult, test.Result));
            XrScResumeTests.Save(screen);
            Assert.Equal(IndicationResult.Fail, certificate.Repeatability.Tests.Single().Result);
            Assert.Contains(certificate.Failures, f => f.Message == "RepeatabilityFailed");
            screen.Dispose();
        }
    }
}
