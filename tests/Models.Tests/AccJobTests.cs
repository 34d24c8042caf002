using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Classic.Tests;
using NorreRo.Acc;
using NorreRo.Acc.Installers;
using NorreRo.Acc.Models;
using NorreRo.Acc.Models.Tolerance;
using NorreRo.Acc.Models.Tolerance.Repeatability;
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using Xunit;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace Models.Tests
{
    /// <summary>
    /// ACC as its certificates.xml item starts it: the module's certificate installer run, the
    /// certificate resolved, a 6.2 kg balance calibrated under the customer's tolerance annex (the
    /// test screens' view models need WPF, which does not load here: their results' rules run).
    /// </summary>
    [Collection("Acc")]
    public class AccJobTests
    {
        /// <summary>
        /// The module's certificate installer as the item's assembly runs it; the common UI components it
        /// installs scan a WPF assembly, which does not load here, so what it registers after them is
        /// registered as it does.
        /// </summary>
        private sealed class AccInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store)
            {
                try { new CertificateInstaller().Install(container, store); }
                catch (System.IO.FileNotFoundException) { }
                container.Register(Component.For<ICertificateFactory>().ImplementedBy<AccCertificateFactory>().LifestyleSingleton(),
                    Component.For<IWeighingDeviceConfigurationRepository>().Forward<ICertificateConfigurationRepository>()
                        .ImplementedBy<AccCertificateConfigurationRepository>().LifestyleSingleton(),
                    Component.For<AutoMapper.Profile>().ImplementedBy<AccProfile>().LifestyleSingleton());
            }
        }

        private sealed record Reading(int TestPoint, double? Value, double? Deviation, bool NotPerformed = false) : IRepeatabilityReadingValue;

        private static List<IRepeatabilityReadingValue> Readings(double load, params double[] values) =>
            values.Select((v, i) => (IRepeatabilityReadingValue)new Reading(i + 1, v, v - load)).ToList();

        /// <summary>
        /// A worksheet code finds the ACC item; its screens are the module's. Five readings at half the
        /// capacity spread 0.02 g, within the customer's 0.02 g: the test passes, is written into the
        /// certificate as the screen writes it, and reads back through the ACC certificate factory.
        /// </summary>
        [Fact]
        public void A_repeatability_test_within_the_customer_limit_passes_and_is_read_back()
        {
            var item = ClassicHost.Item("ACCW");
            Assert.Equal(new[] { "Method", "Device", "Eccentricity", "ErrorOfIndication", "Repeatability", "Eccentricity", "ErrorOfIndication", "Repeatability", "Final" },
                item.Screens.Items.Select(s => s.Name));
            var screens = Assembly.Load(item.CertificateAssembly);
            Assert.All(item.Screens.Items, s => Assert.NotNull(screens.GetType(s.ViewModel)?.GetConstructor(new[] { typeof(IAccCertificate), typeof(string) })));

            var certificate = Start(item);
            var load = AccTestLoads.Repeatability(certificate).Single();
            Assert.Equal(3100, load.Load);
            var values = new[] { 3100.00, 3100.01, 3099.99, 3100.01, 3100.00 };
            var result = Result(certificate, load, 0.02, values);

            Assert.Equal(0.02, result.MaximumDeviation.Value, 9);
            Assert.Equal(IndicationResult.Pass, result.Result);
            var test = result.ToRepeatabilityTest(null, certificate.GetRequiredWeighingAccuracies(), null);
            test.Order = 1;
            certificate.Repeatability.Tests.Add(test);

            var factory = ClassicHost.Bootstrap.WindsorContainer.ResolveAll<ICertificateFactory>().OfType<AccCertificateFactory>().Single();
            var reloaded = (AccCertificate)factory.Deserialize(certificate.Serialize(), typeof(AccCertificate));
            Assert.Equal(IndicationResult.Pass, reloaded.Repeatability.AllAsFoundToleranceResult);
            Assert.Equal(values, reloaded.Repeatability.Tests.Single().Readings.Select(x => x.AsFound.Value.Actual.Value));
            Assert.Equal(0.02, ((ToleranceRepeatabilityTest)reloaded.Repeatability.Tests.Single()).Tolerance.Actual.Value, 9);
        }

        /// <summary>
        /// A spread of 0.04 g fails a 0.02 g limit; judged by the standard deviation (the customer's
        /// choice) the same readings pass.
        /// </summary>
        [Fact]
        public void A_spread_over_the_customer_limit_fails_unless_the_standard_deviation_is_judged()
        {
            var certificate = Start(ClassicHost.Item("ACC"));
            var load = AccTestLoads.Repeatability(certificate).Single();
            var values = new[] { 3100.00, 3100.02, 3099.98, 3100.00, 3100.00 };
            Assert.Equal(IndicationResult.Fail, Result(certificate, load, 0.02, values).Result);

            certificate.CustomAnnexUseStandardDeviationAssessment = true;
            var bySd = Result(certificate, load, 0.02, values);
            Assert.Equal(System.Math.Sqrt(0.0008 / 4), bySd.StandardDeviation, 9);
            Assert.Equal(IndicationResult.Pass, bySd.Result);
        }

        /// <summary>
        /// Five points spread evenly up to the capacity, an additional point (with its tare) takes its
        /// place among them; as left the points are the as-found ones, locked.
        /// </summary>
        [Fact]
        public void Error_of_indication_loads_spread_over_the_capacity_and_as_left_keep_the_as_found_ones()
        {
            var certificate = Start(ClassicHost.Item("ACC"));
            certificate.NumberOfErrorOfIndicationPoints = 5;
            certificate.AdditionalPoints.Add(new ErrorOfIndicationPoint { Load = 100, Tare = 50 });
            var loads = AccTestLoads.ErrorOfIndication(certificate);
            Assert.Equal(new double?[] { 100, 1240, 2480, 3720, 4960, 6200 }, loads.Select(x => x.Load));
            Assert.Equal(50, loads[0].Tare);

            var test = new ErrorOfIndicationTest();
            test.Readings.Add(new ErrorOfIndicationReading { TestPoint = 1, TestLoad = 2000, Tare = 10 });
            certificate.ErrorOfIndication.Tests.Add(test);
            certificate.CurrentOption = Options.AsLeft;
            var asLeft = AccTestLoads.ErrorOfIndication(certificate).Single();
            Assert.Equal(2000, asLeft.Load);
            Assert.True(asLeft.IsLocked);
        }

        /// <summary>
        /// An error of indication point under the customer annex takes the customer's limit in the
        /// step of its range: a limit finer than the step is cut to zero; a deviation is judged by size.
        /// </summary>
        [Fact]
        public void A_customer_limit_is_judged_by_the_deviation_size_and_one_finer_than_the_step_is_cut_to_zero()
        {
            var certificate = Start(ClassicHost.Item("ACC"));
            double? deviation = -0.03;
            var tolerance = Proxy.Current.Get<IToleranceProvider>().GetToleranceComponent(certificate, null, null, () => deviation, null,
                new TestLoad { Load = 1000 }, TestType.ErrorOfIndication, true, false, 1);
            var custom = Assert.IsType<CustomTolerance>(tolerance);

            custom.ToleranceValue = 0.03;
            Assert.Equal(IndicationResult.Pass, custom.ToleranceDeviationResult);
            deviation = -0.04;
            Assert.Equal(IndicationResult.Fail, custom.ToleranceDeviationResult);

            custom.ToleranceValue = 0.004;
            Assert.True(custom.ToleranceAdjustedToZero);
            Assert.Equal(0, custom.ToleranceValue);
        }

        /// <summary> The direct connection checks the connected device against the certificate's device and sends its id. </summary>
        [Fact]
        public void The_direct_connection_gets_the_certificate_device_and_id()
        {
            var certificate = Start(ClassicHost.Item("ACC"));
            certificate.CertificateId = "C-1";
            var container = ClassicHost.Bootstrap.WindsorContainer;

            var device = container.Resolve<IWeighingDeviceConfigurationRepository>().GetWeighingDeviceConfigurationAsync(default).Result;
            Assert.Equal((certificate.Device.SerialNumber, "g"), (device.SerialNumber, device.UnitOfMeasure));
            Assert.Equal("C-1", container.Resolve<ICertificateConfigurationRepository>().GetCertificateId(default).Result);
        }

        private static ComplexToleranceReadingBase Result(IAccCertificate certificate, TestLoad load, double limit, double[] values)
        {
            certificate.CustomerTolerances.RepeatabilityPoints.Clear();
            certificate.CustomerTolerances.RepeatabilityPoints.Add(new CustomerToleranceRepeatabilityPoint { TestLoad = load.Load, Tolerance = limit });
            var readings = Readings(load.Load.Value, values);
            var result = new CustomerRepeatabilityToleranceReading(certificate, load, 1) { ReadingsProvider = () => readings };
            // As the repeatability screen gives the customer's limit to its result.
            ((CustomTolerance)result.ToleranceComponent).ToleranceValue = certificate.CustomerTolerances.RepeatabilityPoints[0].Tolerance.Actual;
            result.UpdateDeviations();
            return result;
        }

        private static AccCertificate Start(CertificateItem item)
        {
            var certificate = ClassicHost.Certificate<AccCertificate>(new AccInstaller());
            Assert.Equal(item.CertificateClass, certificate.GetType().FullName);
            certificate.TechnicianInfo = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccCertificateTests.AccProfile());
            certificate.TranslationManager = new AccCertificateTests.LanguageTexts();
            certificate.InitializeData(false);
            certificate.RegisterStartCode(item.Code, false);
            certificate.LoadDsmDevice(AccCertificateTests.Balance(), true);
            certificate.CurrentOption = Options.AsFound;
            certificate.SelectedToleranceAnnex = ToleranceType.Customer;
            return certificate;
        }
    }
}
