using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Customer;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using Xunit;
using CalibrationInfo = PRIRONOR.Certificates.PPM.Models.CalibrationInfo.CalibrationInfo;

namespace Classic.Tests
{
    public class PpmTests
    {
        /// <summary>
        /// The module's installer as the item's assembly runs it; its scan of its own assembly for mapping
        /// profiles meets the WPF converter, which does not load here, so its profile is added by name.
        /// </summary>
        internal sealed class PpmInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store)
            {
                try { new NorreRo.PPM.Installers.CertificateInstaller().Install(container, store); }
                catch (System.IO.FileNotFoundException) { }
                container.Register(Component.For<AutoMapper.Profile>().ImplementedBy<NorreRo.PPM.MappingProfiles.PPMProfile>(),
                    Classes.FromAssemblyContaining<PPMCertificate>().BasedOn<AutoMapper.Profile>().WithServiceBase());
            }
        }

        /// <summary>
        /// A calibration row as the screen factory builds it from a setting's test (its result and pass
        /// functions): the screen itself needs WPF, so only the row's own rules run here.
        /// </summary>
        private static CalibrationInfoVM Row(string passFunc, decimal? value)
        {
            var row = (CalibrationInfoVM)RuntimeHelpers.GetUninitializedObject(typeof(CalibrationInfoVM));
            row.ResultFunc = "VAL";
            row.PassFunc = passFunc;
            row.CalibrationValue = value;
            return row;
        }

        private static CalibrationInfo Saved(ICertificateDataFactory data, string name, CalibrationInfoVM row)
        {
            var info = data.CreateCalibrationInfo();
            info.Name = name;
            info.CalibrationValue = new DecimalNumberDisplay(row.ResultValue, "F4");
            info.LimitsResult = row.LimitsResult ?? IndicationResult.NotSet;
            return info;
        }

        /// <summary>
        /// The preventive maintenance report of its certificates.xml item, through the shipped settings: a
        /// 2300NA's customer screen accepts the item's model type and offers the full maintenance, its
        /// sensor under test defined as the settings name it, the task the settings give for that
        /// maintenance done, the calibration rows the settings give judged by their limits over the
        /// entered values, the final screen's option set, and the report read back after a save and reload.
        /// </summary>
        [Fact]
        public void Ppm_report_judges_its_calibration_rows_from_the_settings_and_keeps_them_through_a_reload()
        {
            var item = ClassicHost.Item("PPM");
            Assert.Equal(new[] { "Customer", "SystemDefinitionInstrumentType", "SystemDefinitionInformation", "TasksPerformed", "Calibration", "CalibrationFlowMeter", "CalibrationConductivity", "Final" },
                item.Screens.Items.Select(s => s.Name));
            Assert.Equal(typeof(PPMCertificate).FullName, item.CertificateClass);
            var certificate = ClassicHost.Certificate<PPMCertificate>(new PpmInstaller());
            certificate.RegisterStartCode("PPM", false);
            // The device and customer as the factories map them from the registry (their maps sit in the screens' profile, which needs WPF).
            certificate.Device = ClassicHost.Bootstrap.Resolve<PPMDevice>();
            certificate.Device.StoredDevice = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 1 };
            certificate.Device.Model = "2300NA";
            certificate.Device.ModelType = item.AccectableModelTypes.Last();
            certificate.Device.Manufacturer = "OEM";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PPMCustomer>();
            Assert.DoesNotContain("RuleValid_ModelType", ClassicScreen.Failures(new CustomerVMValidator(), ClassicScreen.Of<CustomerVM>(certificate)));
            certificate.LoadSpecification();
            var data = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>();
            Assert.Contains("Full", PPMSettings.GetGenericSetting(SettingName.MaintenanceType, SettingType.Screen, certificate.Device.Model).Values);
            certificate.Customer.MaintenanceType = MaintenanceType.Full;

            certificate.SystemDefinition = data.CreateSystemDefinitionData();
            var sensor = data.CreateSystemPartInfoSensorUnderTest();
            sensor.Name = PPMSettings.GetSystemParts(SettingName.SystemDefinition_Information, SettingType.General, certificate.Device.Model).Single().Name;
            sensor.SerialNumber = "S-77";
            certificate.SystemDefinition.Information.Add(sensor);
            certificate.TasksPerformed = data.CreateTasksPerformedData();
            var task = data.CreateOptionInfo();
            task.Name = PPMSettings.GetOptions(SettingName.TasksPerformed, SettingType.General, certificate.Device.Model, MaintenanceType.Full).Single().Name;
            task.IsActionDone = true;
            certificate.TasksPerformed.Tasks.Add(task);

            Assert.True(ClassicScreen.Of<Calibration_2300NAVM>(certificate).ShouldDisplay());
            var entered = new System.Collections.Generic.Dictionary<string, decimal> { ["AutoSlope"] = 57m, ["AutoOffset"] = 40m, ["ElectrodeSlope"] = 58m, ["ElectrodeOffset"] = 16.2m };
            var rows = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, certificate.Device.Model, MaintenanceType.Full)
                .SelectMany(m => m.CalibrationTests).Select(test =>
                {
                    var row = ClassicScreen.Of<CalibrationInfoVM>(certificate);
                    row.Name = test.Name;
                    row.ResultFunc = test.ResultFunc;
                    row.PassFunc = test.PassFunc;
                    row.CalibrationValue = entered[test.Name];
                    return row;
                }).ToList();
            Assert.Equal(new IndicationResult?[] { IndicationResult.Pass, IndicationResult.Pass, IndicationResult.Pass, IndicationResult.Fail }, rows.Select(r => r.LimitsResult));
            var calibration = data.CreateCalibrationDataFor_2300Na();
            foreach (var row in rows)
                calibration.CalibrationInfoData.Add(Saved(data, row.Name, row));
            certificate.Calibration = calibration;
            certificate.CurrentOption = Options.PPM;

            var reloaded = ClassicHost.Reloaded<PPMCertificate>(certificate);
            var saved = ((CalibrationData_2300NA)reloaded.Calibration).CalibrationInfoData.Cast<CalibrationInfo>().ToArray();
            Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Pass, IndicationResult.Pass, IndicationResult.Fail }, saved.Select(r => r.LimitsResult));
            Assert.Equal(16.2m, saved.Single(r => r.Name == "ElectrodeOffset").CalibrationValue.ActualValue);
            Assert.Equal("S-77", ((SystemPartInfoSensorUnderTest)reloaded.SystemDefinition.Information.Single()).SerialNumber);
            Assert.True(reloaded.TasksPerformed.Tasks.Single().IsActionDone);
            Assert.Equal(MaintenanceType.Full, reloaded.Customer.MaintenanceType);
            Assert.Equal("2300NA", reloaded.Device.Model);
            Assert.Equal(Options.PPM, reloaded.CurrentOption);
        }

        /// <summary>
        /// A TOC model's calibration, through the shipped settings: the customer screen offers a 5000TOC
        /// the Calibration maintenance, for which alone its calibration screen shows; the rows the
        /// settings give it, a 250 ppb and a 500 ppb standard, judged by their limits over readings under
        /// and over the standards (226.5 and 529.0 within 225-275 and 470-530, 224.8 and 531.2 out).
        /// </summary>
        [Fact]
        public void Toc_calibration_is_offered_and_judges_its_standards_from_the_settings()
        {
            var certificate = ClassicHost.Certificate<PPMCertificate>(new PpmInstaller());
            certificate.Device = ClassicHost.Bootstrap.Resolve<PPMDevice>();
            certificate.Device.Model = "5000TOC";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PPMCustomer>();
            certificate.Customer.MaintenanceType = MaintenanceType.Full;
            Assert.False(ClassicScreen.Of<Calibration_TOC_BasicVM>(certificate).ShouldDisplay());
            Assert.Contains("Calibration", PPMSettings.GetGenericSetting(SettingName.MaintenanceType, SettingType.Screen, certificate.Device.Model).Values);
            certificate.Customer.MaintenanceType = MaintenanceType.Calibration;
            Assert.True(ClassicScreen.Of<Calibration_TOC_BasicVM>(certificate).ShouldDisplay());

            var rows = PPMSettings.GetCalibrationTests(SettingName.CalibrationData, SettingType.General, certificate.Device.Model, MaintenanceType.Calibration)
                .SelectMany(m => m.CalibrationTests).Select(test =>
                {
                    var row = ClassicScreen.Of<CalibrationInfoVM>(certificate);
                    row.ResultFunc = test.ResultFunc;
                    row.PassFunc = test.PassFunc;
                    return row;
                }).ToList();
            rows[0].CalibrationValue = 226.5m;
            rows[1].CalibrationValue = 529.0m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Pass, IndicationResult.Pass }, rows.Select(r => r.LimitsResult));
            rows[0].CalibrationValue = 224.8m;
            rows[1].CalibrationValue = 531.2m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Fail, IndicationResult.Fail }, rows.Select(r => r.LimitsResult));
        }

        private static CalibrationInfoReferenceVM Reference(string resultFunc, string passFunc, decimal? value, decimal? reference)
        {
            var row = (CalibrationInfoReferenceVM)RuntimeHelpers.GetUninitializedObject(typeof(CalibrationInfoReferenceVM));
            row.ResultFunc = resultFunc;
            row.PassFunc = passFunc;
            row.CalibrationValue = value;
            row.ReferencedValue = reference;
            return row;
        }

        [Fact]
        public void Row_without_a_measured_value_has_no_verdict()
        {
            Assert.Null(Row("FROM_52_TO_62", null).LimitsResult);
        }

        [Fact]
        public void Reference_row_judges_the_difference_between_value_and_reference()
        {
            var row = Reference("VAL-REF", "FROM_-0.5_TO_0.5", 7.3m, 7.0m);
            Assert.Equal(0.3m, row.ResultValue);
            Assert.Equal(IndicationResult.Pass, row.LimitsResult);
        }

        [Fact]
        public void Reference_row_with_its_reference_missing_has_no_result_and_no_verdict()
        {
            var row = Reference("VAL-REF", "FROM_-0.5_TO_0.5", 7.3m, null);
            Assert.Null(row.ResultValue);
            Assert.Null(row.LimitsResult);
        }

        [Fact]
        public void Toc_recovery_of_a_zero_measured_value_is_zero_rather_than_a_division_by_zero()
        {
            Assert.Equal(0m, Reference("(REF-VAL)/VAL*100", null, 0m, 500m).ResultValue);
        }

        [Fact]
        public void Reference_row_without_a_formula_fails_when_the_reference_itself_is_out_of_range()
        {
            Assert.Equal(IndicationResult.Fail, Reference(null, "FROM_23.5_TO_26.5", 25m, 27m).LimitsResult);
        }

        /// <summary> A row its setting ties to the 750 ppb TOC selection counts only on a system defined with that selection. </summary>
        [Fact]
        public void Row_for_the_750ppb_selection_is_inactive_on_a_system_of_another_selection()
        {
            var certificate = new PPMCertificate { SystemDefinition = new SystemDefinitionData() };
            certificate.SystemDefinition.Information.Add(new PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTOCSelect { Value = "2000ppb" });
            var row = Row(null, 1m);
            row.IsActiveFunc = "SystemDefinition.Information.TOCSelect.Value=750ppb";
            typeof(NorreRo.Core.ViewModels.MiraCalBaseViewModel<PRIRONOR.Certificates.PPM.Models.Contracts.IPPMCertificate>)
                .GetProperty("CurrentCertificate").SetValue(row, certificate);
            Assert.False(row.IsActive);
        }
    }
}
