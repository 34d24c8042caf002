/*
 * Supplies the English text for the burette calibration screen. Init assigns one string to each
 * label, button and column header, and each property passes its value to the base class's Get and
 * Set rather than to a field of its own.
 */
using System;
using PRIRONOR.Translations;


namespace NorreRo.BurCalCert.Screens.BuretteCalibration
{
    /// <summary>
    /// Tags the class with the two literal names passed here. The attribute and the Translation
    /// base type come from PRIRONOR.Translations.
    /// </summary>
    [Translation("BurCalCert", "BuretteCalibration")]
    public class BuretteScreenTranslations : Translation
    {
        /// <summary>
        /// Init fills every property declared below. A property added later without an assignment
        /// here is left with whatever the base Get returns for it.
        /// </summary>
        protected override void Init()
        {
            Header = "Burette Calibration";
            WeightAtPercentLabel = "Weight at";
            SendConfigButtonLabel = "Send Config";
            GetResultButtonLabel = "Get Result";
            MeasurementNumberHeader = "Meas. No.";
            RefBuretteColumnHeader = "Ref. Burette [g]";
            SeriesBuretteColumnHeader = "Series Burette [g]";
            VolumeTestedLabel = "Volume Tested [mL]";
            DispensedVolumeLabel = "Dispensed Volume [mL]";
            MeanNormalizedLabel = "Mean (normalized)";
            // Units are part of the displayed text. The μ character is non-ASCII, so the file must
            // be saved and read in an encoding that keeps it.
            SystematicErrorLabel = "Systematic Error [μL]";
            MPELabel = "MPE";
            RandomErrorLabel = "Random Error (mg-μL) [μL]";
            Uncertainty = "Uncertainty";
            Mean = "Mean";
            StdDev = "StdDev";
            RestartTestButtonLabel = "Restart Test";
            RestartAllTestButtonLabel = "Restart All Test";
            StatusLabel = "Status";
        }

        /// <summary>
        /// No property has a backing field. Each read and write goes through the base Get and Set,
        /// so the values assigned in Init live in the base class.
        /// </summary>
        public string Header { get => Get(); set => Set(value); }
        public string WeightAtPercentLabel { get => Get(); set => Set(value); }
        public string SendConfigButtonLabel { get => Get(); set => Set(value); }
        public string GetResultButtonLabel { get => Get(); set => Set(value); }
        public string MeasurementNumberHeader { get => Get(); set => Set(value); }
        public string RefBuretteColumnHeader { get => Get(); set => Set(value); }
        public string SeriesBuretteColumnHeader { get => Get(); set => Set(value); }
        public string VolumeTestedLabel { get => Get(); set => Set(value); }
        public string DispensedVolumeLabel { get => Get(); set => Set(value); }
        public string MeanNormalizedLabel { get => Get(); set => Set(value); }
        public string SystematicErrorLabel { get => Get(); set => Set(value); }
        public string MPELabel { get => Get(); set => Set(value); }
        public string RandomErrorLabel { get => Get(); set => Set(value); }
        /// <summary>
        /// Uncertainty, Mean and StdDev have no Label suffix like the other properties, and callers
        /// must use these names exactly as written.
        /// </summary>
        public string Uncertainty { get => Get(); set => Set(value); }
        public string Mean { get => Get(); set => Set(value); }
        public string StdDev { get => Get(); set => Set(value); }
        public string RestartTestButtonLabel { get => Get(); set => Set(value); }
        public string RestartAllTestButtonLabel { get => Get(); set => Set(value); }
        public string StatusLabel { get => Get(); set => Set(value); }
    }
}
