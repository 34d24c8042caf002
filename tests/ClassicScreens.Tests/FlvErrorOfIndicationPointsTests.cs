using System.Linq;
using NorreRo.FLV.Installers;
using NorreRo.FLV.Installers.Services;
using NorreRo.FLV.Installers.Services.PointsProviders;
using NorreRo.FLV.Installers.Services.ReadingRules;
using NorreRo.FLV.Services;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// FLV's error-of-indication load points as the test screen asks its points provider for them
    /// (the providers and rules joined by the module's installers), and the import of a repair
    /// certificate through the cloning service the import popup resolves by name.
    /// </summary>
    [Collection("FLV")]
    public class FlvErrorOfIndicationPointsTests
    {
        private static IFLVCertificate NewCertificate(decimal capacityKg, decimal intervalKg, TypeOfInspection inspection)
        {
            var container = ModuleHost.Container;
            container.Install(new CertificateInstaller(), new DeduplicationRulesInstaller(), new RulePointsProvidersInstaller(),
                new PointsProvidersInstallers(), new ReadingsRulesInstaller(), new ReadingsRulesAppliersInstaller(), new ServicesInstaller());
            var certificate = container.Resolve<IFLVCertificate>();
            certificate.Code = certificate.StartCode = "FLV";
            certificate.LoadDsmDevice(ModuleHost.Device(capacityKg, intervalKg), true);
            certificate.InspectionData.InspectionType = inspection;
            certificate.DeviceUseRun.Usage = DeviceUsages.None;
            return certificate;
        }

        private static PointDtoPair[] Points(IFLVCertificate certificate, double minWeight, bool substitution = false, params double?[] substitutionWeights) =>
            ModuleHost.Container.Resolve<IIncreasingDecreasingPointsProvider>().MakePoints(new IncreasingDecreasingPointsArgs
            {
                Certificate = certificate, MinWeight = minWeight, IsSubstitutionEnabled = substitution, SubstitutionWeights = substitutionWeights,
            }).ToArray();

        private static double[] Loads(PointDtoPair[] points) => points.Select(p => System.Math.Round(p.IncreasingPoint.Weight, 6)).ToArray();

        [Fact]
        public void A_class_III_scale_is_tested_at_zero_its_minimum_500_e_half_and_full_capacity_and_back_down_from_below_the_top()
        {
            var points = Points(NewCertificate(15, 0.01m, TypeOfInspection.PeriodicInspection), 0.2);

            Assert.Equal(new[] { 0, 0.2, 5, 7.5, 15 }, Loads(points));
            Assert.True(points[0].IncreasingPoint.Locked);
            Assert.Null(points[4].DecreasingPoint);
            Assert.All(points.Take(4), p => Assert.NotNull(p.DecreasingPoint));
        }

        [Fact]
        public void A_modified_instrument_in_initial_use_gets_an_increasing_one_kilogram_point()
        {
            var certificate = NewCertificate(15, 0.01m, TypeOfInspection.Modification);
            Assert.DoesNotContain(1.0, Loads(Points(certificate, 0.2)));

            certificate.DeviceUseRun.Usage = DeviceUsages.Initial;
            var point = Points(certificate, 0.2).Single(p => p.IncreasingPoint.Weight == 1.0);

            Assert.Null(point.DecreasingPoint);
        }

        [Fact]
        public void Substitution_on_an_instrument_over_a_tonne_adds_a_point_at_80_percent_of_its_capacity()
        {
            var certificate = NewCertificate(3000, 1, TypeOfInspection.PeriodicInspection);
            Assert.DoesNotContain(2400.0, Loads(Points(certificate, 20)));

            Assert.NotNull(Points(certificate, 20, true).Single(p => p.IncreasingPoint.Weight == 2400).DecreasingPoint);
        }

        [Fact]
        public void A_load_point_on_a_substitution_load_moves_half_way_to_the_next_point()
        {
            var loads = Loads(Points(NewCertificate(15, 0.01m, TypeOfInspection.PeriodicInspection), 0.2, true, 5));

            Assert.Equal(new[] { 0, 0.2, 5, 6.25, 7.5, 15 }, loads);
        }

        [Fact]
        public void A_load_point_on_a_substitution_load_entered_twice_moves_once()
        {
            var loads = Loads(Points(NewCertificate(15, 0.01m, TypeOfInspection.PeriodicInspection), 0.2, true, 5, 5));

            Assert.Equal(new[] { 0, 0.2, 5, 5, 6.25, 7.5, 15 }, loads);
        }

        [Fact]
        public void An_imported_repair_certificate_gives_its_device_data_and_runs_as_copies_and_marks_the_new_one_imported()
        {
            var certificate = NewCertificate(15, 0.01m, TypeOfInspection.Repair);
            certificate.Device.PlatformModel = "P-15";
            certificate.DeviceUseRun.Usage = DeviceUsages.DirectSalesToPublic;
            var repair = ModuleHost.Reloaded<FLVCertificate>(certificate);
            certificate.Device.PlatformModel = null;
            certificate.DeviceUseRun.Usage = DeviceUsages.None;
            certificate.InspectionData.InspectionType = TypeOfInspection.PeriodicInspection;

            CommonServiceLocator.ServiceLocator.Current.GetInstance<ICertificateCloningService>(CertificateCloningServiceNames.ImportedCertificateCloning)
                .CloneCertificate(repair, certificate);
            repair.DeviceUseRun.Usage = DeviceUsages.CalculationOfToll;

            Assert.Equal("P-15", certificate.Device.PlatformModel);
            Assert.Equal(DeviceUsages.DirectSalesToPublic, certificate.DeviceUseRun.Usage);
            Assert.True(certificate.ImportedFromOtherCert);
            Assert.Equal(TypeOfInspection.Repair, certificate.InspectionData.ImportedInspectionType);
        }
    }
}
