using System.Collections.Generic;
using System.IO;
using Castle.MicroKernel.Registration;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV: the legal-inspection certificate its installer registers, a vehicle scale's inspection
    /// entered, its tolerances from the shipped applicable tolerances table, the repeatability verdict, kept through a save and
    /// reload by the certificate factory; the answers kept for the next inspection.
    /// </summary>
    [Collection("CLV")]
    public class ClvCertificateTests
    {
        static ClvCertificateTests()
        {
            // The lookups' root is the program's folder, as the signed-in technician's utilities give it
            // (the core's wrapper asks a utilities server that the host does not have).
            ModuleHost.Container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new ProgramFolder()).Named("ClvProgramFolder").IsDefault());
        }

        private sealed class ProgramFolder : IDsmUtilitiesWrapper
        {
            public string GetDsmUserName() => null;
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath => ApplicationRootPath;
            public string LocalUserAppDataConfigPath => ApplicationRootPath;
            public string LocalUserAppDataSetupPath => ApplicationRootPath;
            public string LocalDataRootPath => ApplicationRootPath;
            public string ApplicationRootPath => Directory.GetCurrentDirectory();
        }

        /// <summary> A 60 t vehicle scale of class III read in 20 kg steps. </summary>
        private static ICLVCertificate NewCertificate(TypeOfInspection inspection)
        {
            var certificate = ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(60000, 20), true);
            certificate.Device.DeviceType = DeviceType.VehicleScales_9;
            certificate.Device.TypeOfInspection = inspection;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            certificate.DeviceInformationFailed = certificate.IsVisualEximinationFailed = false;
            return certificate;
        }

        private static void Read(RepeatabilityTest test, params double[] readings)
        {
            test.TestPoints.Clear();
            for (var i = 0; i < readings.Length; i++)
                test.TestPoints.Add(new RepeatabilityReadingPosition { TestPoint = i + 1, AsFound = new RepeatabilityReading { Reading = readings[i], Result = IndicationResult.Pass } });
        }

        [Fact]
        public void A_vehicle_scale_repeatability_within_its_tolerance_passes_and_is_read_back()
        {
            var certificate = NewCertificate(TypeOfInspection.Subsequent_A3);
            Assert.Same(certificate, ModuleHost.Container.Resolve<CLVCertificate>());
            certificate.PerformRepeatability = true;
            var test = certificate.Repeatability.Test;
            test.TestLoad = 20000;
            test.RangeOfResultTolerance = certificate.GetTolerence(20000, certificate.UseAcceptanceTolerance);
            Read(test, 20000, 20040, 20020);

            Assert.Equal(40, (double)test.RangeOfResultTolerance);
            Assert.True(test.Passed);
            Assert.False(certificate.IsCertificateFailed);

            var reloaded = ModuleHost.Reloaded<CLVCertificate>(certificate);

            Assert.Equal(TypeOfInspection.Subsequent_A3, reloaded.Device.TypeOfInspection);
            Assert.True(reloaded.Device.IsVehicleDevice);
            Assert.Equal(40, (double)reloaded.Repeatability.Test.RangeOfResultTolerance);
            Assert.Equal(40, (double)reloaded.Repeatability.Test.MaximumErrorAsFound);
            Assert.True(reloaded.Repeatability.Test.Passed);
        }

        [Fact]
        public void The_CLV_item_names_the_module_its_certificate_and_screens_the_navigation_builds()
        {
            var item = ModuleHost.Item("CLV");
            var screens = System.Reflection.Assembly.Load(item.CertificateAssembly);
            ModuleHost.Container.Install(new CertificateInstaller());

            Assert.IsType<CLVCertificate>(ModuleHost.Container.Resolve(screens.GetType(item.CertificateClass)));
            Assert.All(item.Screens.Items, screen => Assert.NotNull(
                screens.GetType(screen.ViewModel)?.GetConstructor(new[] { typeof(ICLVCertificate), typeof(string) })));
        }

        [Fact]
        public void A_spread_over_the_tolerance_fails_the_repeatability()
        {
            var certificate = NewCertificate(TypeOfInspection.Subsequent_A3);
            certificate.PerformRepeatability = true;
            var test = certificate.Repeatability.Test;
            test.RangeOfResultTolerance = certificate.GetTolerence(20000);
            Read(test, 20000, 20060, 20000);

            Assert.False(test.Passed);
        }

        [Fact]
        public void An_initial_inspection_takes_the_acceptance_tolerance_of_half_the_in_service_one()
        {
            var initial = NewCertificate(TypeOfInspection.InitialField_A2);
            Assert.True(initial.UseAcceptanceTolerance);
            Assert.Equal(20, initial.GetTolerence(20000, initial.UseAcceptanceTolerance));

            var subsequent = NewCertificate(TypeOfInspection.Subsequent_A3);
            Assert.False(subsequent.UseAcceptanceTolerance);
            Assert.Equal(40, subsequent.GetTolerence(20000, subsequent.UseAcceptanceTolerance));
        }

        [Fact]
        public void A_deactivated_device_or_a_failed_visual_exam_fails_the_certificate()
        {
            Assert.True(NewCertificate(TypeOfInspection.Deactivate_Skip).IsCertificateFailed);

            var certificate = NewCertificate(TypeOfInspection.Subsequent_A3);
            certificate.IsVisualEximinationFailed = true;
            Assert.True(certificate.IsCertificateFailed);
        }

        [Fact]
        public void Answers_retained_for_the_next_inspection_are_loaded_by_it_and_dropped_when_not_retained()
        {
            var certificate = (CLVCertificate)NewCertificate(TypeOfInspection.Subsequent_A3);
            certificate.LoadSpecification();
            certificate.EstablishmentInformationRun.RetainFieldsForNextInspection = true;
            certificate.EstablishmentInformationRun.EstablishmentNumber = "E-42";
            certificate.Device.GeoCode = "ON1";

            certificate.SaveSpecification();
            certificate.LoadInspectionData();

            Assert.True(certificate.InspectionData.UseInspectionData);
            Assert.Equal("E-42", certificate.InspectionData.EstablishmentNumber);
            Assert.Equal("ON1", certificate.InspectionData.GEOCode);
            Assert.Equal(TypeOfInspection.Subsequent_A3, certificate.InspectionData.InspectionType);

            certificate.EstablishmentInformationRun.RetainFieldsForNextInspection = false;
            certificate.SaveSpecification();
            certificate.LoadInspectionData();

            Assert.False(certificate.InspectionData.UseInspectionData);
            Assert.Null(certificate.InspectionData.EstablishmentNumber);
        }
        [Fact]
        public void Showing_enabled_sets_only_shows_an_OIML_set_and_hides_one_due_before_its_issue()
        {
            WeightEquipment Set(string type) => new WeightEquipment { WeightSetType = type, Class = "F1", WeightSystem = "Metric", Details = new() };
            var available = new EquipmentViewModel.WeightSetViewModel(Set("OIML"), null);
            var other = new EquipmentViewModel.WeightSetViewModel(Set("ASTM"), null) { DateOfIssue = new System.DateTime(2026, 3, 1), CalibrationDue = new System.DateTime(2026, 2, 1) };
            var filter = new EquipmentFilter { ShowEnabledOnly = true };

            Assert.Equal(IndicationResult.Fail, other.CalibrationDueResult);
            Assert.True(available.MatchFilter(filter));
            Assert.False(other.MatchFilter(filter));
            filter.ShowEnabledOnly = false;
            Assert.True(other.MatchFilter(filter));
        }
    }

    /// <summary> The CLV tests save through the registry stand-in's shared files: they run on their own. </summary>
    [CollectionDefinition("CLV", DisableParallelization = true)]
    public class ClvCollection
    {
    }
}
