/*
 * Supplies the English display text for a coulometer board calibration screen's headings and
 * buttons. Init assigns a default string to each property, and each property reads and writes
 * through the base class's Get and Set rather than through its own field.
 */
using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration
{
    [Translation("TCC", "CoulometerBoardCalibration")]
    public class CoulometerBoardCalibrationScreenTranslations : Translation
    {
        /// <summary>
        /// Init sets the default for every property declared below. The two "MPE [mA]" and the two
        /// "Result" values are identical, but they stay separate properties so the random error and
        /// systematic error columns can each be changed on their own.
        /// </summary>
        protected override void Init()
        {
            Header = "Coulometer Board Calibration";

            CalculatedValuesHeader = "Calculated Values";
            MeasuredValuesHeader = "Measured Values";

            // The unit in square brackets is part of the displayed text, so a replacement string
            // has to include it if the column should still show milliamps.
            SetCurrentValueHeader = "Set Current Value [mA]";
            MeanHeader = "Mean [mA]";
            RandomErrorValueHeader = "Random Error [mA]";
            RandomErrorMPEHeader = "MPE [mA]";
            RandomErrorResultHeader = "Result";
            SystematicErrorValueHeader = "Systematic Error [mA]";
            SystematicErrorMPEHeader = "MPE [mA]";
            SystematicErrorResultHeader = "Result";
            ExpandedUncertaintyHeader = "Exp. Uncertainty  [mA]";
            // The three button labels name actions only; the screen's behaviour is not defined
            // here.
            SendConfigButtonLabel = "Send Config";
            GetResultButtonLabel = "Get Result";
            RestartTestButtonLabel = "Restart Test";
            DMMValueHeader = "DMM Values [mA]";
        }

        /// <summary>
        /// Every property below follows the same pattern, so a new label needs only a property like
        /// this one plus a default assigned in Init.
        /// </summary>
        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string CalculatedValuesHeader
        {
            get => Get();
            set => Set(value);
        }

        public string MeasuredValuesHeader
        {
            get => Get();
            set => Set(value);
        }

        public string SetCurrentValueHeader
        {
            get => Get();
            set => Set(value);
        }

        public string MeanHeader
        {
            get => Get();
            set => Set(value);
        }

        public string RandomErrorValueHeader
        {
            get => Get();
            set => Set(value);
        }

        public string RandomErrorMPEHeader
        {
            get => Get();
            set => Set(value);
        }

        public string RandomErrorResultHeader
        {
            get => Get();
            set => Set(value);
        }

        public string SystematicErrorValueHeader
        {
            get => Get();
            set => Set(value);
        }

        public string SystematicErrorMPEHeader
        {
            get => Get();
            set => Set(value);
        }

        public string SystematicErrorResultHeader
        {
            get => Get();
            set => Set(value);
        }

        public string ExpandedUncertaintyHeader
        {
            get => Get();
            set => Set(value);
        }

        public string SendConfigButtonLabel
        {
            get => Get();
            set => Set(value);
        }

        public string GetResultButtonLabel
        {
            get => Get();
            set => Set(value);
        }

        public string RestartTestButtonLabel
        {
            get => Get();
            set => Set(value);
        }

        public string DMMValueHeader
        {
            get => Get();
            set => Set(value);
        }
    }
}
