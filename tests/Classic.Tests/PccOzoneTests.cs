using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using ClassicScreens.Tests;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone.SensorData;
using NorreRo.PCC.ViewModels.Conductivity;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.Factories;
using NorreRo.PCC.ViewModels.MeasurementUnits;
using NorreRo.PCC.ViewModels.MeasurementUnits.Parts;
using NorreRo.PCC.ViewModels.SystemDefinition;
using NorreRo.PCC.ViewModels.SystemDefinition.SystemParts;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.TypeMapping;
using Xunit;
using static Classic.Tests.PccM800Tests;
using static Classic.Tests.PccNavigationTests;

namespace Classic.Tests
{
    public class PccOzoneTests
    {
        /// <summary> The ozone calibration model as OzoneCalibrationVmFactory builds it for the pass (its constructor needs WPF): slope and offset, as left a verification. </summary>
        private sealed class Ozone : ICalibrationDisplayModelFactory
        {
            public ICalibrationDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName, Options showOptions, CalibrationVM parentVm)
            {
                var c = (PCCCertificate)certificate;
                var model = Screen<OzoneCalibrationVM>(c).With("_parentVm", parentVm);
                model.MultiplierSlope = Screen<MultiplierSlopeSensorDataEntryVM>(c).With("_parentVm", model);
                model.AdderOffset = Screen<AdderOffsetSensorDataEntryVM>(c).With("_parentVm", model);
                model.Verification = showOptions == Options.AsLeft ? Screen<OzoneCalibrationVerificationVM>(c).With("_parentVm", model) : null;
                return model;
            }
        }

        /// <summary>
        /// The screen factory's rows and sections of the OZONE1 parts as it builds them (their constructors need WPF):
        /// a system part a sensor row with the models its settings list, a reading part a reading row, a section
        /// holding its rows; the screen maps its part onto the row.
        /// </summary>
        private sealed class Rows : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                var parent = (BaseVM<IPCCCertificate>)invocation.Arguments[0];
                var certificate = (PCCCertificate)parent.CurrentCertificate;
                MiraCalBaseViewModel row;
                if (invocation.Method.Name != nameof(IScreenChildFactory.CreateSystemPart))
                    row = Screen<GroupedSystemPartInfoBaseVM>(certificate).With("_Section", invocation.Arguments[1]).With("_parentVm", parent);
                else if (invocation.Arguments[1] is Part || invocation.Arguments[1] is SystemPartInfoBase)
                {
                    var settings = PCCSettings.GetGenericSetting((string)invocation.Arguments[1].GetType().GetProperty("Name").GetValue(invocation.Arguments[1]), SettingType.Screen, certificate.Device.Model);
                    var sensor = Screen<SystemPartSensorVM>(certificate).With("_genericSettings", settings);
                    sensor.Translations = new TranslationDictionary();
                    sensor.AllModels = new ObservableCollection<OptionItem<string>>(settings.Values.Select(v => new OptionItem<string>(v, sensor, "Label_Model_" + v.ToUpperInvariant())));
                    row = sensor;
                }
                else
                    row = Screen<MeasurementPartReadingVM>(certificate);
                if (row is SystemPartInfoBaseVM part)
                    part.With("_parentVm", parent).With("_mapper", ClassicHost.Bootstrap.Resolve<ITypeMapper>()).With("_certificateDataFactory", ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>());
                else
                    ((GroupedSystemPartInfoBaseVM)row).SystemParts.AddRange(((IEnumerable<SystemPartInfoBaseVM>)invocation.Arguments[2]).ToList());
                invocation.ReturnValue = row;
            }
        }

        /// <summary> The program's screen factory builds the screens; the screens that build rows get them as the factory builds them. </summary>
        private sealed class Screens : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                invocation.Proceed();
                var field = invocation.ReturnValue.GetType().GetField("_screenChildFactory", BindingFlags.Instance | BindingFlags.NonPublic);
                field?.SetValue(invocation.ReturnValue, new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IScreenChildFactory>(new Rows()));
            }
        }

        /// <summary> PccM800Tests' navigation, with the program's own conductivity display model factory (an ozone analyser has none) and the stand-ins above. </summary>
        private static NorreRo.Core.CertificateNavigation Walk(PCCCertificate certificate)
        {
            var navigation = Navigation(certificate, new Ozone());
            var screens = ClassicHost.Bootstrap.Resolve<IScreenFactory>();
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<IScreenFactory>().Instance(new ProxyGenerator().CreateInterfaceProxyWithTarget(screens, new Screens())).Named(Guid.NewGuid().ToString()).IsDefault());
            return navigation;
        }

        /// <summary>
        /// A new OZONE1 analyser as its certificates.xml item and the shipped PCC settings run it: customer, the
        /// system definition (ozone sensor and transmitter chosen and numbered), the measurement units (the
        /// transmitter's factor ranges shown, the sensor read, the due date), the as-found ozone calibration (slope
        /// above its range, offset below zero but within it), suspended at the decision and resumed in a new
        /// container with its parts, reading, due date and values, As Left: the as-left calibration (slope below 1, offset above 0) with its verification, and
        /// the confirmation completes it.
        /// </summary>
        [Fact]
        public void An_OZONE1_runs_from_its_system_definition_and_measurement_units_through_both_ozone_calibrations()
        {
            _ = WpfNames.Given.Value;
            var device = NewDevice(12, "OZONE1", "9812", "Waterworks");
            var certificate = Start(device);
            var navigation = Walk(certificate);
            navigation.StartCertificate();
            Current<CustomerVM>(navigation).CustomerContactName = "Ola";
            Next(navigation);
            var parts = Current<SystemDefinitionVM>(navigation).SystemParts.SelectMany(g => g.SystemParts).Cast<SystemPartSensorVM>().ToList();
            foreach (var (part, i) in parts.Select((p, i) => (p, i)))
                (part.Model, part.PartNumber, part.SerialNumber) = (part.AllModels.Single(), "P" + i, "S" + i);
            Next(navigation);
            var units = Current<MeasurementUnitsVM>(navigation);
            Assert.Equal(new decimal?[] { 0.9m, 1.1m, -1m, 1m }, new[] { units.MultiplierFactorFrom, units.MultiplierFactorTo, units.AdderFactorFrom, units.AdderFactorTo });
            ((MeasurementPartReadingVM)units.Parts.Single().SystemParts.Single()).ReadingValue = 0.2m;
            units.CalibrationDue = DateTime.Today.AddYears(1);
            Next(navigation);
            var found = (OzoneCalibrationVM)Current<CalibrationVM>(navigation).DisplayModel;
            (found.MultiplierSlope.Value, found.AdderOffset.Value) = (1.12m, -0.4m);
            Assert.Equal((IndicationResult.Fail, IndicationResult.Pass), (found.MultiplierSlope.WithinRange, found.AdderOffset.WithinRange));
            Next(navigation);
            (var resumed, navigation) = SuspendedAndResumed(navigation, certificate, device, Walk);
            Next(navigation);
            Assert.Equal(new[] { "Ozone Sensor", "OZONE1" }, Current<SystemDefinitionVM>(navigation).SystemParts.SelectMany(g => g.SystemParts).Cast<SystemPartSensorVM>().Select(p => p.Model.Value));
            Next(navigation);
            units = Current<MeasurementUnitsVM>(navigation);
            Assert.Equal(0.2m, ((MeasurementPartReadingVM)units.Parts.Single().SystemParts.Single()).ReadingValue);
            Assert.Equal(DateTime.Today.AddYears(1), units.CalibrationDue);
            Next(navigation);
            found = (OzoneCalibrationVM)Current<CalibrationVM>(navigation).DisplayModel;
            Assert.Equal(new decimal?[] { 1.12m, -0.4m }, new[] { found.MultiplierSlope.Value, found.AdderOffset.Value });
            Next(navigation);
            Decide(navigation, DecisionVM.DecisionType.AsLeft);
            var left = (OzoneCalibrationVM)Current<CalibrationVM>(navigation).DisplayModel;
            (left.MultiplierSlope.Value, left.AdderOffset.Value) = (0.97m, 0.3m);
            (left.Verification.ColorimeterReading1, left.Verification.ColorimeterReading2, left.Verification.ColorimeterReading3, left.Verification.TransmitterReading) = (0.10m, 0.12m, 0.14m, 0.13m);
            Next(navigation);
            var saved = Confirmed(navigation, resumed);
            Assert.Equal(new[] { "Customer", "SystemDefinition", "MeasurementUnits", "Calibration", "Decision", "Calibration" }, saved.Screens.Select(s => s.Name));
            Assert.Equal(new[] { "S0", "S1" }, saved.SystemDefinition.SystemParts.OfType<SystemPartSensor>().Select(p => p.SerialNumber));
            Assert.Equal(new[] { IndicationResult.Fail, IndicationResult.Pass }, ((PCCCalibration_Ozone)saved.CalibrationAsFound).SensorData.Select(s => s.WithinRange));
            var asLeft = (PCCCalibration_Ozone)saved.CalibrationAsLeft;
            Assert.Equal((IndicationResult.Pass, IndicationResult.Pass, 0.12m), (asLeft.SensorData[0].WithinRange, asLeft.SensorData[1].WithinRange, asLeft.ColorimeterReadingAvg.Actual));
        }
    }
}
