/*
 * Supplies the default English wording for the linearity and sensitivity test screen. Init assigns
 * every text once through the property setters. Each property stores and reads its text only
 * through the base Translation's Set and Get. The texts fall into three groups: section titles
 * such as setup, execution, results, as found and as left; column labels; and messages shown when
 * an input does not fit the device's capacity or has not been confirmed.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Linearity
{
    /// <summary>
    /// The attribute's two arguments, "Ep" and "Linearity", label this translation set apart from
    /// the class name, so renaming the class leaves them unchanged.
    /// </summary>
    [Translation("Ep", "Linearity")]
    public class LinearityTranslations : Translation
    {
        /// <summary>
        /// Runs the setter of every property declared below; a property added without an assignment
        /// here gets no default text from this class.
        /// </summary>
        protected override void Init()
        {
            LinearityHeader = "Linearity";
            SensitivityHeader = "Sensitivity";
            TestSetup = "Test Setup";
            NumberOfTestPoints = "Number of Test Points";
            TestLoad = "Test Load";
            Tare = "Tare";
            CMV = "CMV";
            TestExecution = "Test Execution";
            Position = "Position";
            Indication = "Indication";
            TestResults = "Test Results";
            Deviation = "Deviation";
            Tolerance = "Tolerance";
            Result = "Result";
            AsFoundTitle = "As Found";
            AsLeftTitle = "As Left";
            // The message covers the sum of the two loads, not each load alone.
            TestLoadAndTareExceedCapacity = "The combination of the test load value and tare load value exceed the maximum capacity of the device.";
            NA = "N/A";
            // The text states the accepted range as 5% of maximum capacity up to maximum capacity;
            // for a device with a 200 kg maximum that is 10 kg to 200 kg.
            TestLoadInRange = "Test load must be between 5% of device max capacity and device max capacity";
            // This is a hint rather than an error: it tells the user that the largest linearity
            // point also counts for the sensitivity assessment.
            LargestTestPointOfLinearity = "The largest test point of the linearity test is also used to assess sensitivity";
            // One message serves both linearity and sensitivity indications, so its wording names
            // both.
            IndicationValueOutOfRange = "Linearity/sensitivity's indication value is out of range";
            AllIndicationsMustBeConfirmed = "All Indications must be confirmed.";
            TestLoadValueOutOfRange = "Test load value is out of range";
        }

        public string TestLoadValueOutOfRange
        {
            get => Get();
            set => Set(value);
        }

        public string TestSetup
        {
            get => Get();
            set => Set(value);
        }

        public string NumberOfTestPoints
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoad
        {
            get => Get();
            set => Set(value);
        }

        public string Tare
        {
            get => Get();
            set => Set(value);
        }

        public string CMV
        {
            get => Get();
            set => Set(value);
        }

        public string TestExecution
        {
            get => Get();
            set => Set(value);
        }

        public string Position
        {
            get => Get();
            set => Set(value);
        }

        public string Indication
        {
            get => Get();
            set => Set(value);
        }

        public string TestResults
        {
            get => Get();
            set => Set(value);
        }

        public string Deviation
        {
            get => Get();
            set => Set(value);
        }

        public string Tolerance
        {
            get => Get();
            set => Set(value);
        }

        public string Result
        {
            get => Get();
            set => Set(value);
        }

        public string AsFoundTitle
        {
            get => Get();
            set => Set(value);
        }

        public string AsLeftTitle
        {
            get => Get();
            set => Set(value);
        }

        public string LinearityHeader
        {
            get => Get();
            set => Set(value);
        }

        public string SensitivityHeader
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoadAndTareExceedCapacity
        {
            get => Get();
            set => Set(value);
        }

        public string NA
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoadInRange
        {
            get => Get();
            set => Set(value);
        }

        public string LargestTestPointOfLinearity
        {
            get => Get();
            set => Set(value);
        }

        public string IndicationValueOutOfRange
        {
            get => Get();
            set => Set(value);
        }

        public string AllIndicationsMustBeConfirmed
        {
            get => Get();
            set => Set(value);
        }

    }
}
