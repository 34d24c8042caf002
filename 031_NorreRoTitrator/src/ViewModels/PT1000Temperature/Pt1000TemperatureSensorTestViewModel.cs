/*
 * Builds and checks the rows of the PT1000 temperature sensor test. The test view model turns each
 * stored test point into a reading row, taking either the as-left or the as-found reading
 * depending on the flag it is given. The reading row and both validators add nothing of their own,
 * so their behaviour and rules come from the titrator base classes.
 */
using FluentValidation;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using TestPoint = PRIRONOR.Certificates.Titrator.Models.TestPoint;
using NorreRo.Titrator.ViewModels.PT1000Temperature;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.PT1000Temperature
{
    public class Pt1000TemperatureReadingItem : TitratorTemperatureReading
    {
        /// <summary>
        /// Passes every argument unchanged to TitratorTemperatureReading; having its own type is
        /// what lets Pt1000TemperatureReadingItemValidator bind to these rows.
        /// </summary>
        public Pt1000TemperatureReadingItem(Pt1000TemperatureSensorTestViewModel parentListener, int orderNbr, double testValue, string testValueFormatString, double reading, string readingFormat, string unitOfMeasure, double tolerance, string toleraceFormatString)
            : base(parentListener, orderNbr, testValue, testValueFormatString, reading, readingFormat, unitOfMeasure, tolerance, toleraceFormatString)
        {
        }
    }

    public class Pt1000TemperatureSensorTestViewModel : TitratorTemperatureTestViewModel
    {
        /// <summary>
        /// The screen name comes from TitratorSettingName.Pt1000TemperetureSensorInput, so this
        /// test is identified by that setting.
        /// </summary>
        public Pt1000TemperatureSensorTestViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, bool isAsLeftTest, TestProcedure<TestPoint> testProcedure)
            : base(baseViewModel, position, TitratorSettingName.Pt1000TemperetureSensorInput.ToString(), isAsLeftTest, testProcedure)
        {
        }

        protected override TitratorTemperatureReading InitializeTemperatureReading(TestPoint testPoint, bool asLeft)
        {
            // The chosen reading must be a TestPointReading. If it is not, the cast gives null and
            // the next line throws when it reads reading.ReadingValue.
            var reading = ((asLeft ? testPoint.AsLeftReading : testPoint.AsFoundReading) as TestPointReading);
            // Each value is passed together with its own Format, so a row shows its test value,
            // reading and tolerance with the precision stored on the model.
            return new Pt1000TemperatureReadingItem(this, testPoint.TestPointOrder, testPoint.TestPointValue, testPoint.TestPointValue.Format, reading.ReadingValue, reading.ReadingValue.Format, testPoint.UnitOfMeasure, reading.Tolerance, reading.Tolerance.Format);
        }
    }

    public class PT1000TemperatureSensorTestViewModelValidator : TitratorTestValidator<Pt1000TemperatureSensorTestViewModel>
    {
        /// <summary>
        /// The rules come only from TitratorTestValidator.
        /// </summary>
        public PT1000TemperatureSensorTestViewModelValidator()
        {
        }
    }

    public class Pt1000TemperatureReadingItemValidator : TitratorReadingValidator<Pt1000TemperatureReadingItem>
    {
        /// <summary>
        /// The rules come only from TitratorReadingValidator.
        /// </summary>
        public Pt1000TemperatureReadingItemValidator()
        {
        }
    }
}
