using System;
using System.Collections.Generic;
using NorreRo.Titrator.Installers;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.MeasuredOvenTemperatures;
using Xunit;

namespace Classic.Tests
{
    public class TitratorCertificateTests
    {
        private static PhSensorInputTestPoint PhPoint(int order, IndicationResult sensor1, IndicationResult? sensor2 = null) =>
            new PhSensorInputTestPoint(order, 100, "F1", "mV",
                new PhSensorInputPointReading(100, 100.2, "F1", 0.5, "F1", sensor1, 0.2, "F2"),
                sensor2.HasValue ? new PhSensorInputPointReading(100, 100.9, "F1", 0.5, "F1", sensor2.Value, 0.9, "F2") : null);

        private static List<TestPoint> PhPoints(IndicationResult result) => new List<TestPoint> { PhPoint(1, result), PhPoint(2, result) };

        /// <summary>
        /// The certificate the Titrator installer registers: a board's pH sensor input test (its
        /// impedance point out of tolerance) and an oven temperature test entered as found, then the
        /// board tested again as left; the results, read back after a save and reload.
        /// </summary>
        [Fact]
        public void Titrator_certificate_takes_the_worst_procedure_result_and_keeps_its_tests_through_a_reload()
        {
            var certificate = ClassicHost.Certificate<TitratorCertificate>(new CertificateInstaller());
            Assert.Same(certificate, ClassicHost.Bootstrap.Resolve<ITitratorCertificate>());
            Assert.Equal("TF-2", certificate.FormNumber);

            var device = new Device { Id = 5, ModelName = "T7", SerialNumber = "B-1", Customer = new Customer { Name = "Lab", Contact = "Ann" } };
            certificate.Device = new TitratorDevice(device);
            certificate.Customer = new TitratorCustomer(device.Customer, device);
            var board = new BoardTestProcedure
            {
                BoardPosition = 1, PhSensorInputTestEnabled = true, PhSensorTest = new PhSensorInputTestProcedure(1, false),
                TestedBoardDetails = new IntegratedBoardDetail(IntegratedBoardType.Sensor, true)
            };
            board.PhSensorTest.StoreTestResult(PhPoints(IndicationResult.Pass), false, PhPoint(0, IndicationResult.Fail));
            certificate.TestProcedures.BoardTestProcedures.Add(board);
            var oven = new MeasuredOvenTemperaturesTestProcedure(1);
            oven.TestPoints.Add(new MeasuredOvenTemperaturesTestPoint { TestPointOrder = 1, Result = IndicationResult.Pass });
            oven.StoreTestResult(false);
            certificate.TestProcedures.MeasuredOvenTemperaturesTestProcedures.Add(oven);
            Assert.Equal(IndicationResult.Fail, certificate.TestProcedures.OverallAsFoundResult);

            board.PhSensorTest.StoreTestResult(PhPoints(IndicationResult.Pass), true, PhPoint(0, IndicationResult.Pass));
            Assert.Equal(IndicationResult.Pass, certificate.TestProcedures.OverallResult);

            var reloaded = ClassicHost.Reloaded<TitratorCertificate>(certificate);
            Assert.Equal(IndicationResult.Fail, reloaded.TestProcedures.OverallAsFoundResult);
            Assert.Equal(IndicationResult.Pass, reloaded.TestProcedures.OverallResult);
            Assert.Equal("Sensor", reloaded.TestProcedures.BoardTestProcedures[0].TestedBoardDetails.GetBoardType());
            Assert.Equal("B-1", reloaded.Device.SerialNumber);
            Assert.Equal("Ann", reloaded.Customer.ContactName);
        }

        [Fact]
        public void Ph_point_with_a_second_sensor_is_judged_by_the_worse_sensor()
        {
            Assert.Equal(IndicationResult.Fail, PhPoint(1, IndicationResult.Pass, IndicationResult.Fail).GetResultForOption(Options.PerformedAsFound));
            Assert.Equal(IndicationResult.Fail, PhPoint(1, IndicationResult.Fail, IndicationResult.Pass).GetResultForOption(Options.PerformedAsFound));
        }

        [Fact]
        public void Procedure_result_is_the_as_found_one_until_an_as_left_reading_is_judged()
        {
            var procedure = new SensorInputTestProcedure(1);
            var judged = new TestPoint(1, 10, "F1", "mV", new SensorInputTestPointReading(10, "F2", 0.1, "F2", IndicationResult.Fail, 0.3, "F2"));
            judged.AsLeftReading = new SensorInputTestPointReading(10, "F2", 0.1, "F2");
            procedure.StoreTestResult(new List<TestPoint> { judged }, false);
            procedure.StoreSourceInputTestResult(new List<SourceInputTestPoint>
            {
                new SourceInputTestPoint(1, 1, "F1", "uA", 1000, "F0", "1 kΩ", new SourceInputTestPointReading(1, "F2", 0.1, "F2"))
            }, false);
            Assert.Equal(IndicationResult.Fail, procedure.ProcedureOverallResult);

            var retested = (TestPoint)judged.Clone();
            retested.AsLeftReading = new SensorInputTestPointReading(10, "F2", 0.1, "F2", IndicationResult.Pass, 0.05, "F2");
            procedure.StoreTestResult(new List<TestPoint> { retested }, true);
            Assert.Equal(IndicationResult.Pass, procedure.ProcedureOverallResult);
        }

        [Fact]
        public void Storing_no_test_points_is_refused_and_leaves_the_procedure_not_performed()
        {
            var procedure = new TestProcedure<TestPoint>(1);
            Assert.Throws<ArgumentException>(() => procedure.StoreTestResult(new List<TestPoint>(), true));
            Assert.False(procedure.TestPerformed || procedure.AsLeftTestPerformed);
        }
    }
}
