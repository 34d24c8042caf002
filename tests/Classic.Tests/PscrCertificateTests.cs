using System;
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Core.Common;
using NorreRo.PSCR.Factories.Implementations;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels;
using NorreRo.PSCR.ViewModels.CalibrationData;
using NorreRo.PSCR.ViewModels.Customer;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using Xunit;

namespace Classic.Tests
{
    public class PscrCertificateTests
    {
        /// <summary>
        /// The module installer's registrations of the certificate, its models and factories: the
        /// installer itself also scans its own assembly for mapping profiles, and the assembly's views
        /// need WPF, which does not load here.
        /// </summary>
        internal sealed class PscrModelInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store) => container.Register(
                Component.For<IPSCRCertificate, PSCRCertificate>().ImplementedBy<PSCRCertificate>().LifestyleSingleton(),
                Component.For<IPSCRCustomer, PSCRCustomer>().ImplementedBy<PSCRCustomer>().LifestyleTransient(),
                Component.For<IPSCRDevice, PSCRDevice>().ImplementedBy<PSCRDevice>().LifestyleTransient(),
                Component.For<ICertificateDataFactory>().AsFactory().LifestyleSingleton(),
                Component.For<IPSCRCustomerFactory>().ImplementedBy<PSCRCustomerFactory>().LifestyleSingleton(),
                Component.For<IPSCRDeviceFactory>().ImplementedBy<PSCRDeviceFactory>().LifestyleSingleton(),
                Component.For<IPSCRSpecificationDataFactory>().ImplementedBy<PSCRSpecificationDataFactory>().LifestyleSingleton(),
                Classes.FromAssemblyContaining<PSCRCertificate>().BasedOn<AutoMapper.Profile>().WithServiceBase().LifestyleSingleton());
        }

        /// <summary> A settings option as the screen factory makes it an option of its screen. </summary>
        private static OptionInfoVM Option(PSCRCertificate certificate, ModelOption option)
        {
            var vm = ClassicScreen.Of<OptionInfoVM>(certificate);
            vm.Name = option.Name;
            vm.IsMandatory = option.Mandatory;
            vm.IsCommentsVisible = option.UseComments;
            vm.IsActionDone = option.Default == OptionValueName.Yes ? YesNoOption.Yes : option.Default == OptionValueName.No ? YesNoOption.No : (YesNoOption?)null;
            return vm;
        }

        /// <summary>
        /// The site criteria report of its certificates.xml item, through the shipped settings: the
        /// customer screen accepts the item's model type, a 2300NA's site criterion from the settings is
        /// refused unanswered and a task from the settings answered "No" without a comment, the calibration screen judges the
        /// entered slope and offset by its limits, the system definition is kept as the device's
        /// specification, and the report resumed after a save and reload.
        /// </summary>
        [Fact]
        public void Pscr_report_judges_its_site_criteria_and_calibration_and_keeps_them_through_a_reload()
        {
            var item = ClassicHost.Item("PSCR");
            Assert.Equal(new[] { "Customer", "SiteQualification", "TasksCompleted", "CalibrationData", "Final" }, item.Screens.Items.Select(s => s.Name));
            Assert.Equal(typeof(PSCRCertificate).FullName, item.CertificateClass);
            var certificate = ClassicHost.Certificate<PSCRCertificate>(new PscrModelInstaller());
            certificate.RegisterStartCode("PSCR", false);
            var data = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>();
            certificate.Device = ClassicHost.Bootstrap.Resolve<PSCRDevice>();
            certificate.Device.StoredDevice = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 1 };
            certificate.Device.Model = "2300NA";
            certificate.Device.ModelType = item.AccectableModelTypes.Single();
            certificate.Device.Manufacturer = "OEM";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PSCRCustomer>();
            Assert.DoesNotContain("RuleValid_ModelType", ClassicScreen.Failures(new CustomerVMValidator(), ClassicScreen.Of<CustomerVM>(certificate)));
            certificate.LoadSpecification();
            Assert.Null(certificate.SystemDefinitionData);

            var definition = data.CreateSystemDefinitionFor_2300NA();
            definition.AnalyzerLocation = "Boiler room";
            certificate.SystemDefinitionData = definition;
            Assert.Equal(new[] { "Analyzer", "Sensor" }, PSCRSettings.GetSystemParts(SettingName.SystemDefinition, SettingType.General, certificate.Device.Model).Select(p => p.Name));

            var criterion = Option(certificate, PSCRSettings.GetOptions(SettingName.InstallationSiteCriteria, SettingType.General, certificate.Device.Model).Single());
            Assert.Equal(new[] { "RuleReq_SamplingConditioningAvailable" }, ClassicScreen.Failures(new OptionInfoVMValidator(), criterion));
            criterion.IsActionDone = YesNoOption.Yes;
            Assert.Empty(ClassicScreen.Failures(new OptionInfoVMValidator(), criterion));
            var task = Option(certificate, PSCRSettings.GetOptions(SettingName.TasksCompleted, SettingType.General, certificate.Device.Model).Single());
            task.IsActionDone = YesNoOption.No;
            Assert.Equal(new[] { "RuleReq_Comments" }, ClassicScreen.Failures(new OptionInfoVMValidator(), task));
            task.Comments = "Postponed";
            Assert.Empty(ClassicScreen.Failures(new OptionInfoVMValidator(), task));
            certificate.SiteQualificationData = data.CreateSiteQualificationData();
            certificate.SiteQualificationData.InstallationSiteCriteriaData = data.CreateInstallationSiteCriteriaDataFor_2300NA();
            var saved = data.CreateOptionInfo();
            saved.Name = criterion.Name;
            saved.IsActionDone = criterion.IsActionDone == YesNoOption.Yes;
            saved.Comments = criterion.Comments;
            certificate.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.Add(saved);

            var screen = ClassicScreen.Of<CalibrationData_2300NA_VM>(certificate);
            screen.AutoSlopeValue = 57.25m;
            screen.ElectrodeOffsetValue = 16.5m;
            Assert.Equal(IndicationResult.Pass, screen.AutoSlopeToleranceResult);
            Assert.Equal(IndicationResult.Fail, screen.ElectrodeOffsetToleranceResult);
            var format = screen.Incrementation.GetFormatString();
            certificate.CalibrationData = new CalibrationData_2300NA
            {
                AutoSlopeValue = new DecimalNumberDisplay(screen.AutoSlopeValue, format), AutoSlopeToleranceResult = screen.AutoSlopeToleranceResult.Value,
                ElectrodeOffsetValue = new DecimalNumberDisplay(screen.ElectrodeOffsetValue, format), ElectrodeOffsetToleranceResult = screen.ElectrodeOffsetToleranceResult.Value
            };
            certificate.CurrentOption = Options.Option1;
            certificate.OptionsPerformed = UniqueOption.Option1;
            certificate.SaveSpecification();

            var reloaded = ClassicHost.Reloaded<PSCRCertificate>(certificate);
            var calibration = (CalibrationData_2300NA)reloaded.CalibrationData;
            Assert.Equal(IndicationResult.Fail, calibration.ElectrodeOffsetToleranceResult);
            Assert.Equal(IndicationResult.Pass, calibration.AutoSlopeToleranceResult);
            Assert.Equal(57.25m, calibration.AutoSlopeValue.ActualValue);
            Assert.True(reloaded.SiteQualificationData.InstallationSiteCriteriaData.SiteCriteria.Single().IsActionDone);
            Assert.Equal(new[] { Options.Option1 }, reloaded.GetCurrentMappedOptions());

            certificate.SystemDefinitionData = null;
            certificate.LoadSpecification();
            Assert.Equal("Boiler room", ((SystemDefinitionData_2300NA)certificate.SystemDefinitionData).AnalyzerLocation);
        }
    }
}
