/*
 * Holds the text for weight-set opinions, with English defaults set in Init.
 * EpWeightSetOpinionMapper chooses one of these properties for each opinion type, and two of them
 * go through string.Format before display. Every property reads and writes through the base
 * Translation's Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.WeightSet
{
    [Translation("Ep", "WeightSet-Opinions")]
    public class WeightSetOpinionTranslations : Translation
    {
        /// <summary>
        /// Used for CalibrationDateNearOpinion, so it warns before the due date is reached, not
        /// after.
        /// </summary>
        public string CalibrationDueDate
        {
            get => Get();
            set => Set(value);
        }

        public string MixedWeightSystem
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Composite format whose {0} receives DaysPastCalibration. A translation may use only
        /// index 0, because a {1} would make string.Format throw FormatException.
        /// </summary>
        public string OverdueFormat
        {
            get => Get();
            set => Set(value);
        }

        public string EmptyWeightSet
        {
            get => Get();
            set => Set(value);
        }

        public string MixedWeightStandards
        {
            get => Get();
            set => Set(value);
        }

        public string MostAccurateDevices
        {
            get => Get();
            set => Set(value);
        }

        public string AccurateDevices
        {
            get => Get();
            set => Set(value);
        }

        public string DeviceWeightSystem
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Used for OimlWeightBascketsDisallowed opinions, whose type name is spelled differently
        /// from this property.
        /// </summary>
        public string OimlWeightBasketsDisallowed
        {
            get => Get();
            set => Set(value);
        }

        public string ImportedWeightSet
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Shown for NistfWeithSetsDisallowedOpinion; the type name and the property name differ in
        /// spelling.
        /// </summary>
        public string NistfWeightSetsDisallowed
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// The mapper runs this text through string.Format with no arguments, so any literal brace
        /// in a translation must be doubled.
        /// </summary>
        public string FRNationalWeightNotAllowed
        {
            get => Get();
            set => Set(value);
        }
        /// <summary>
        /// Each of the twelve properties receives its English default here through its setter.
        /// </summary>
        protected override void Init()
        {
            CalibrationDueDate = "Test equipment calibration due date is ending soon";
            MixedWeightSystem = "Mixed weight system not allowed";
            OverdueFormat = "Test equipment is {0} days overdue";
            EmptyWeightSet = "Weight set is empty";
            MixedWeightStandards = "Mixed weight standards are not allowed";
            MostAccurateDevices = "The weight set have to be at least E2 or ASTM1";
            AccurateDevices = "The weight set have to be at least F1 or ASTM3";
            DeviceWeightSystem = "Weight set has to be the same weighing system as device";
            OimlWeightBasketsDisallowed = "OIML weight baskets are disallowed for EP Report";
            ImportedWeightSet = "Weight set is used in imported ACC certificate and may not be modified.";
            NistfWeightSetsDisallowed = "NISTF weight sets are disallowed for EP Report";
            FRNationalWeightNotAllowed = "French National weight sets cannot be used for certificate type PHARMA";
        }
    }
}
