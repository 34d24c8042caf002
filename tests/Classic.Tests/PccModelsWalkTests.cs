using System.Linq;
using ClassicScreens.Tests;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800;
using NorreRo.PCC.ViewModels.Customer;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;
using Xunit;
using static Classic.Tests.PccM800Tests;
using static Classic.Tests.PccNavigationTests;

namespace Classic.Tests
{
    public class PccModelsWalkTests
    {
        /// <summary> The M300ISM/M800 calibration model as its factory builds it, with the two output sections its SetOutputs builds (their constructors need WPF). </summary>
        private sealed class Models : ICalibrationDisplayModelFactory
        {
            public ICalibrationDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName, Options showOptions, CalibrationVM parentVm)
            {
                var c = (PCCCertificate)certificate;
                var outputs = Screen<M300ISMM800CalibrationVM>(c).With("_parentVm", parentVm).With("NumberOfOutputsEnabled", true);
                foreach (var index in new[] { 1, 2 })
                {
                    var section = Screen<AnalogOutputReadingsSectionVM>(c).With("_parentVm", outputs).With("OutputIndex", index);
                    outputs.Outputs.Add(section.With("Readings", new[] { 4m, 12m, 20m }.Select(i => Screen<AnalogOutputReadingVM>(c).With("_parentVm", section).With("ExpectedCurrent", i)).ToArray()));
                }
                return outputs;
            }
        }

        private static NorreRo.Core.CertificateNavigation Walk(PCCCertificate certificate) => Navigation(certificate, new Models());

        /// <summary>
        /// A new M300ISM/M800 analyser (M300M800ISM) as its certificates.xml item runs it: customer, the as-found
        /// calibration of two outputs (one reading on its 0.05 mA limit, one inside), suspended at the decision and
        /// resumed in a new container with its readings, As Left: the as-left calibration takes the as-found count of
        /// outputs and locks it (its OnEnter asked for a Calibration option no PCC screen is stored under), and the
        /// confirmation completes it.
        /// </summary>
        [Fact]
        public void An_M300ISM_as_left_calibration_keeps_the_as_found_outputs_after_a_resume()
        {
            _ = WpfNames.Given.Value;
            var device = NewDevice(11, "M300M800ISM", "9711", "Works");
            var certificate = Start(device);
            var navigation = Walk(certificate);
            navigation.StartCertificate();
            Current<CustomerVM>(navigation).CustomerContactName = "Ida";
            Next(navigation);
            var found = (M300ISMM800CalibrationVM)Current<CalibrationVM>(navigation).DisplayModel;
            found.NumberOfOutputs = 2;
            var readings = found.Outputs.SelectMany(o => o.Readings).ToList();
            readings.ForEach(r => r.Measured = r.ExpectedCurrent + 0.01m);
            (readings[0].Measured, readings[1].Measured) = (4.05m, 11.96m);
            Assert.Equal(new[] { IndicationResult.Fail, IndicationResult.Pass }, readings.Take(2).Select(r => r.PassFail));
            Next(navigation);
            (var resumed, navigation) = SuspendedAndResumed(navigation, certificate, device, Walk);
            Next(navigation);
            Assert.Equal(readings.Select(r => r.Measured), ((M300ISMM800CalibrationVM)Current<CalibrationVM>(navigation).DisplayModel).Outputs.SelectMany(o => o.Readings).Select(r => r.Measured));
            Next(navigation);
            Decide(navigation, DecisionVM.DecisionType.AsLeft);
            var left = (M300ISMM800CalibrationVM)Current<CalibrationVM>(navigation).DisplayModel;
            Assert.Equal((2, false), (left.NumberOfOutputs, left.NumberOfOutputsEnabled));
            left.Outputs.SelectMany(o => o.Readings).ToList().ForEach(r => r.Measured = r.ExpectedCurrent - 0.04m);
            Next(navigation);
            var saved = (PRIRONOR.Certificates.PCC.Models.Calibration.PCCCalibration_M300ISMM800)Confirmed(navigation, resumed).CalibrationAsLeft;
            Assert.Equal(Enumerable.Repeat(IndicationResult.Pass, 6), saved.Outputs.Select(o => o.PassFail));
        }
    }
}
