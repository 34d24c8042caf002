/*
 * Holds the user-facing texts for the certificate-remarks step of method selection, where the user
 * gives a reason for each skipped guideline test, and that reason is printed on the certificate.
 * Each property reads and writes its text through the base Translation's Get and Set. Init fills
 * the properties with English strings.
 */
namespace NorreRo.AWICC.Screens.MethodSelection
{
    using PRIRONOR.Translations;

    /// <summary>
    /// The attribute names the "Awicc" group and this set's key. The validation messages for the
    /// same step use the same key with a "-Validations" suffix.
    /// </summary>
    [Translation("Awicc", "MethodSelection-CertificateRemarks")]
    public class MethodSelectionCertificateRemarksTranslations : Translation
    {
        public string Title { get => this.Get(); set => this.Set(value); }
        public string Description { get => this.Get(); set => this.Set(value); }
        public string EccentricityTitle { get => this.Get(); set => this.Set(value); }
        public string EccentricityPhysicalGuides { get => this.Get(); set => this.Set(value); }
        public string EccentricityLoadsWideEnough { get => this.Get(); set => this.Set(value); }
        public string ReproducibilityTitle { get => this.Get(); set => this.Set(value); }
        public string StaticCalibrationTitle { get => this.Get(); set => this.Set(value); }
        /// <summary>
        /// Going by the texts Init sets, the three *Title properties ask why a test was skipped
        /// (dynamic eccentricity, dynamic reproducibility, static calibration of conveyors). The
        /// remaining strings are candidate reasons, and Other covers free text.
        /// </summary>
        public string MostOfLaneOccupied { get => this.Get(); set => this.Set(value); }
        public string AllLoadsOnCenterBand { get => this.Get(); set => this.Set(value); }
        public string OnlyContinuousOperation { get => this.Get(); set => this.Set(value); }
        public string StartStopMode { get => this.Get(); set => this.Set(value); }
        public string ConveyorsInaccessible { get => this.Get(); set => this.Set(value); }
        public string Other { get => this.Get(); set => this.Set(value); }
        public string Next { get => this.Get(); set => this.Set(value); }
        public string Ok { get => this.Get(); set => this.Set(value); }

        /// <summary>
        /// The assignments do not follow declaration order; each text is matched by its setter.
        /// EccentricityPhysicalGuides and AllLoadsOnCenterBand receive identical text.
        /// </summary>
        protected override void Init()
        {
            this.Title = "Certificate remarks";
            this.Description = "You have opted to skip one or more tests defined in the guideline(s). Please select a reason or write your own. Your response will appear on the printed certificate.";
            this.EccentricityTitle = "Provide a reason for not performing the Dynamic Eccentricity test on this certificate:";
            this.EccentricityPhysicalGuides = "Physical guides/rails orient all loads to the center band";
            this.ReproducibilityTitle = "Provide a reason for not performing the Dynamic Reproducibility test on this certificate:";
            this.StaticCalibrationTitle = "Provide a reason for not performing the Static Calibration of all conveyors:";
            this.MostOfLaneOccupied = "In use, all loads being weighed are wide enough to occupy most of the lane width";
            this.AllLoadsOnCenterBand = "Physical guides/rails orient all loads to the center band";
            this.StartStopMode = "The device is used in start-stop mode";
            this.OnlyContinuousOperation = "The device does not support start-stop between loads (only continuous operation)";
            this.ConveyorsInaccessible = "Some conveyors are physically inaccessible for static testing";
            // Other is the only choice whose text says an explanation is required, which matches
            // the ReasonExplanationRequired message in the validation texts.
            this.Other = "Other - explanation required";
            this.Next = "Next";
            this.Ok = "Ok";
        }
    }
}
