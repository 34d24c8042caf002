using System;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Classic.Tests;
using NorreRo.Acc;
using NorreRo.Acc.Installers;
using NorreRo.Acc.Models;
using NorreRo.Acc.Models.Tolerance;
using NorreRo.Core;
using NorreRo.Core.LookupFiles;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using Xunit;
using TestLoad = NorreRo.Core.Models.TestLoad;
using TestType = NorreRo.Acc.Models.TestType;

namespace Models.Tests
{
    /// <summary>
    /// The verification tolerances the program ships (LookupFiles/VerificationTolerances.xml) as the
    /// classic certificates reach them through the core's process: ACC's tolerance annexes on a 6.2 kg
    /// class II balance (d = 0.01 g, e = 0.1 g), and the verification points Dkd takes from the table.
    /// </summary>
    [Collection("Acc")]
    public class VerificationTolerancesTests
    {
        static VerificationTolerancesTests()
        {
            VerificationTolerances.AdditionalLookupFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "LookupFiles");
            VerificationTolerances.ResetInstance();
        }

        /// <summary> ACC's installer as AccJobTests runs it (its common UI components scan a WPF assembly). </summary>
        private sealed class AccInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store)
            {
                try { new CertificateInstaller().Install(container, store); }
                catch (System.IO.FileNotFoundException) { }
                container.Register(Component.For<ICertificateFactory>().ImplementedBy<AccCertificateFactory>().LifestyleSingleton());
            }
        }

        /// <summary>
        /// OIML R 76: 5000 e is the last load of the 0.5 e band, 10000 e lies in the 1 e band; in service
        /// the limits double.
        /// </summary>
        [Fact]
        public void An_oiml_point_takes_the_limit_of_its_load_band_and_twice_that_in_service()
        {
            var certificate = Start(ToleranceType.Oiml);
            Assert.Equal(0.05, Limit(certificate, 500).ToleranceValue.Value, 9);
            Assert.Equal(0.1, Limit(certificate, 500.1).ToleranceValue.Value, 9);

            certificate.UseOimlInServiceToleranceType = true;
            Assert.Equal(0.2, Limit(certificate, 1000).ToleranceValue.Value, 9);
        }

        /// <summary>
        /// Handbook 44 counts in d: 1000 g is 100000 d, past 20000 d, so acceptance is 1.5 d and
        /// maintenance twice that.
        /// </summary>
        [Fact]
        public void A_hb44_point_takes_the_acceptance_limit_and_twice_that_for_maintenance()
        {
            var tolerance = Assert.IsType<Hb44Tolerance>(Limit(Start(ToleranceType.Hb44), 1000));
            Assert.Equal(0.015, tolerance.ToleranceValue.Value, 9);
            Assert.Equal(0.03, tolerance.MaintenanceTolerance.Value, 9);
        }

        /// <summary>
        /// The loads where a class III limit changes are EN 45501's 500 and 2000 intervals, not
        /// Handbook 44's further band edge at 4000 d.
        /// </summary>
        [Fact]
        public void The_verification_points_of_a_class_iii_scale_are_the_en_45501_band_edges()
        {
            var certificate = Start(ToleranceType.Oiml);
            certificate.Device.Class = "III";
            var points = Proxy.Current.Get<IVerificationTolerancesProcess>().GetVerificationPoints(certificate);
            Assert.Equal(new[] { 50d, 200d }, points);
        }

        private static ToleranceBase Limit(IAccCertificate certificate, double load) =>
            Proxy.Current.Get<IToleranceProvider>().GetToleranceComponent(certificate, null, null, () => 0d, null,
                new TestLoad { Load = load }, TestType.ErrorOfIndication, false, false, 1);

        private static AccCertificate Start(ToleranceType annex)
        {
            var certificate = ClassicHost.Certificate<AccCertificate>(new AccInstaller());
            certificate.TechnicianInfo = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccCertificateTests.AccProfile());
            certificate.TranslationManager = new AccCertificateTests.LanguageTexts();
            certificate.InitializeData(false);
            certificate.RegisterStartCode(ClassicHost.Item("ACC").Code, false);
            certificate.LoadDsmDevice(AccCertificateTests.Balance(), true);
            certificate.CurrentOption = Options.AsFound;
            certificate.SelectedToleranceAnnex = annex;
            return certificate;
        }
    }
}
