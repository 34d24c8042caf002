/*
 * Wraps one test point's temperature reading for the NTC temperature sensor test. It passes every
 * constructor argument unchanged to TitratorTemperatureReading and adds no behaviour of its own.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.NtcTemperature
{
    public class NtcTemperatureReadingItem : TitratorTemperatureReading
    {
        /// <summary>
        /// The parent listener is the NTC sensor test view model that creates each item from a test
        /// point.
        /// </summary>
        public NtcTemperatureReadingItem(NtcTemperatureSensorTestViewModel parentListener,
            int orderNbr, double testValue,
            string testValueFormatString, double reading, string readingFormat, string unitOfMeasure,
            double tolerance, string toleranceFormatString)
            : base(parentListener, orderNbr, testValue, testValueFormatString, reading, readingFormat,
            unitOfMeasure,
            tolerance, toleranceFormatString)
        {

        }
    }
}
