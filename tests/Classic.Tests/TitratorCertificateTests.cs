using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using Xunit;

namespace Classic.Tests
{
    public class TitratorCertificateTests
    {
        private static PhSensorInputTestPoint PhPoint(int order, IndicationResult sensor1, IndicationResult? sensor2 = null) =>
            new PhSensorInputTestPoint(order, 100, "F1", "mV",
                new PhSensorInputPointReading(100, 100.2, "F1", 0.5, "F1", sensor1, 0.2, "F2"),
                sensor2.HasValue ? new PhSensorInputPointReading(100, 100.9, "F1", 0.5, "F1", sensor2.Value, 0.9, "F2") : null);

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
        public void A_procedure_with_no_stored_points_has_no_result_yet()
        {
            Assert.Equal(IndicationResult.Na, new SensorInputTestProcedure(1).ProcedureOverallResult);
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
