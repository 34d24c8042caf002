using NorreRo.FLV.Installers;
using NorreRo.FLV.ViewModels;
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// FLV: the certificate its installer registers, the inspection data entered, the inspection
    /// frequency the policy gives, kept through a save and reload by the certificate factory.
    /// </summary>
    [Collection("FLV")]
    public class FlvCertificateTests
    {
        private static IFLVCertificate NewCertificate(decimal capacityKg, TypeOfInspection inspection)
        {
            var certificate = ModuleHost.Certificate<IFLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "FLV";
            certificate.LoadDsmDevice(ModuleHost.Device(capacityKg, 0.01m), true);
            certificate.InspectionData.InspectionType = inspection;
            return certificate;
        }

        private static InspectionFrequency Frequency(IFLVCertificate certificate, DeviceUsages usage) =>
            ModuleHost.Container.Resolve<IInspectionFrequencyPolicy>().EvaluatePolicy(certificate, new DeviceUse { Usage = usage });

        [Fact]
        public void A_periodic_inspection_of_a_small_shop_scale_is_due_in_two_years_and_is_read_back()
        {
            var certificate = NewCertificate(15, TypeOfInspection.PeriodicInspection);
            Assert.Same(certificate, ModuleHost.Container.Resolve<FLVCertificate>());
            Assert.Equal(InspectionFrequency.TwoYears, Frequency(certificate, DeviceUsages.DirectSalesToPublic));

            var reloaded = ModuleHost.Reloaded<FLVCertificate>(certificate);

            Assert.Equal(TypeOfInspection.PeriodicInspection, reloaded.InspectionData.InspectionType);
            Assert.Equal(15, reloaded.Device.GetBiggestFromMaxCapacity());
            Assert.Equal(InspectionFrequency.TwoYears, Frequency(reloaded, DeviceUsages.DirectSalesToPublic));
        }

        [Fact]
        public void The_FLV_item_names_the_module_its_certificate_and_screens_the_navigation_builds()
        {
            var item = ModuleHost.Item("FLV");
            var screens = System.Reflection.Assembly.Load(item.CertificateAssembly);
            ModuleHost.Container.Install(new CertificateInstaller());

            Assert.IsType<FLVCertificate>(ModuleHost.Container.Resolve(System.Reflection.Assembly.Load(item.CertificateClassAssembly).GetType(item.CertificateClass)));
            Assert.All(item.Screens.Items, screen => Assert.NotNull(
                screens.GetType(screen.ViewModel)?.GetConstructor(new[] { typeof(FLVCertificate), typeof(string), typeof(int), typeof(IEnumerable<Options>) }) ??
                screens.GetType(screen.ViewModel)?.GetConstructor(new[] { typeof(FLVCertificate), typeof(string) })));
        }

        [Fact]
        public void The_visual_exam_lists_the_non_conform_answers_once_and_the_CE_mark_only_where_it_is_asked()
        {
            var certificate = NewCertificate(15, TypeOfInspection.PeriodicInspection);
            var exam = certificate.VisualExamAsFoundRun;
            exam.SealStatus = SealStatus.NonConform;
            exam.DisplayWorking = YesNo.No;
            exam.MarkConformAndPresent = YesNo.Yes;

            Assert.Equal(new[] { "SealStatus", "DisplayWorking" }, exam.GetNonConformities(certificate));

            exam.MarkConformAndPresent = null;
            Assert.Equal(new[] { "SealStatus", "DisplayWorking", "CeMarkConformAndPresent" }, exam.GetNonConformities(certificate));
            certificate.InspectionData.InspectionType = TypeOfInspection.Market;
            Assert.Equal(new[] { "SealStatus", "DisplayWorking" }, exam.GetNonConformities(certificate));
        }

        [Fact]
        public void A_revision_over_seven_years_old_fails_only_a_subsequent_inspection_of_a_device_over_five_kilograms()
        {
            var exam = new VisualExam { LastRevisionDateCurrent = LastRevisionDate.MoreThan7Years, MarkConformAndPresent = YesNo.Yes };

            Assert.Contains("LastRevisionDate", exam.GetNonConformities(NewCertificate(15, TypeOfInspection.Subsequent)));
            Assert.DoesNotContain("LastRevisionDate", exam.GetNonConformities(NewCertificate(3, TypeOfInspection.Subsequent)));
            Assert.DoesNotContain("LastRevisionDate", exam.GetNonConformities(NewCertificate(15, TypeOfInspection.PeriodicInspection)));
        }

        [Fact]
        public void Over_thirty_kilograms_or_other_uses_are_due_every_year_and_initial_inspections_have_no_default()
        {
            Assert.Equal(InspectionFrequency.OneYear, Frequency(NewCertificate(60, TypeOfInspection.PeriodicInspection), DeviceUsages.DirectSalesToPublic));
            Assert.Equal(InspectionFrequency.OneYear, Frequency(NewCertificate(15, TypeOfInspection.PeriodicInspection), DeviceUsages.CommercialTransactions));
            Assert.Equal(InspectionFrequency.NoDefault, Frequency(NewCertificate(15, TypeOfInspection.InitialInspection), DeviceUsages.DirectSalesToPublic));
        }
    }
}
