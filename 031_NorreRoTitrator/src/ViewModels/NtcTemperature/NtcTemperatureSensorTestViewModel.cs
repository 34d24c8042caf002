/*
 * Runs the NTC temperature sensor test on the shared temperature test logic, using
 * TitratorSettingName.NtcTemperatureSensor as its setting name and supplying only how a test point
 * becomes an NtcTemperatureReadingItem.
 */
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.NtcTemperature
{
    public class NtcTemperatureSensorTestViewModel
        : TitratorTemperatureTestViewModel
    {
        public NtcTemperatureSensorTestViewModel(
            BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest,
            TestProcedure<TestPoint> testProcedure)
            : base(baseViewModel, position, TitratorSettingName.NtcTemperatureSensor.ToString(), isAsLeftTest,
                testProcedure)
        {
        }

        protected override TitratorTemperatureReading InitializeTemperatureReading(TestPoint testPoint, bool asLeft)
        {
            // Precondition: the chosen as-left or as-found reading is a TestPointReading, since
            // the as cast yields null for any other type.
            var reading = (asLeft ? testPoint.AsLeftReading : testPoint.AsFoundReading) as TestPointReading;
            // Test value, reading and tolerance are each passed with their own model format
            // string, so display precision follows the model.
            return new NtcTemperatureReadingItem(this, testPoint.TestPointOrder, testPoint.TestPointValue,
                testPoint.TestPointValue.Format, reading.ReadingValue, reading.ReadingValue.Format,
                testPoint.UnitOfMeasure, reading.Tolerance, reading.Tolerance.Format);
        }

    }
}
