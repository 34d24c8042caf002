/*
 * Holds the default English text for the correction factor screen. Init assigns every string
 * through its property setter. Each property reads and writes through the base class Get and Set
 * and has no backing field here, so the values are kept by the Translation base class. The class
 * attribute tags the class with two string arguments.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.CorrectionFactors
{
    [Translation("Awicc", "CorrectionFactor")]
    public class CorrectionFactorTranslations : Translation
    {
        /// <summary>
        /// Assigns defaults through the property setters, so each value passes through the base Set
        /// rather than a field.
        /// </summary>
        protected override void Init()
        {
            Title = "Correction Factor";
            BeltDirection = "Belt Direction:";
            Lane = "Lane:";
            Conveyor = "Conveyor:";
            AsFoundGlobalCorrectionFactor = "As Found Global Correction Factor:";
            AsLeftGlobalCorrectionFactor = "As Left Global Correction Factor:";
            Weight = "Weight";
            AsFound = "As Found";
            AsLeft = "As Left";
            Recommended = "Recommended";
            // This is a composite format string with two placeholders, so callers must pass two
            // arguments to string.Format. For example, the arguments "North" and "Lane 1" give
            // "North, Lane 1".
            BeltDirectionDescription = "{0}, {1}";
            VerificationCode = "Verification Code:";
            Position = "Position";
            // This has the same text as Recommended but is a separate entry, so either can be
            // translated without changing the other.
            RecommendedCorrectionFactor = "Recommended";
            NA = "n/a";
            // This and the next three strings make up one confirmation prompt, with a title, a
            // message and "Continue" and "Cancel" option labels.
            CorrectionFactorAbandonDescription =
                "Changing the lane or conveyor before correcting the data entry for the new Correction Factor will abandon it";
            CorrectionFactorAbandonTitle = "Correction Factors";
            CorrectionFactorAbandonYesOption = "Continue";
            CorrectionFactorAbandonNoOption = "Cancel";
            Article = "Article";
            // The value is a full sentence for display, whatever the property name suggests.
            MaxIndicationsErrorCode =
                "The maximum number of correction factors have been entered";
        }

        /// <summary>
        /// Every property below follows this pattern: Get and Set take no key argument, so the base
        /// class works out which entry is meant.
        /// </summary>
        public string Title
        {
            get => Get();
            set => Set(value);
        }

        public string BeltDirection
        {
            get => Get();
            set => Set(value);
        }

        public string Lane
        {
            get => Get();
            set => Set(value);
        }

        public string Conveyor
        {
            get => Get();
            set => Set(value);
        }

        public string AsFoundGlobalCorrectionFactor
        {
            get => Get();
            set => Set(value);
        }

        public string AsLeftGlobalCorrectionFactor
        {
            get => Get();
            set => Set(value);
        }

        public string NA
        {
            get => Get();
            set => Set(value);
        }

        public string VerificationCode
        {
            get => Get();
            set => Set(value);
        }

        public string Weight
        {
            get => Get();
            set => Set(value);
        }

        public string AsFound
        {
            get => Get();
            set => Set(value);
        }

        public string AsLeft
        {
            get => Get();
            set => Set(value);
        }

        public string Recommended
        {
            get => Get();
            set => Set(value);
        }

        public string BeltDirectionDescription
        {
            get => Get();
            set => Set(value);
        }

        public string Position
        {
            get => Get();
            set => Set(value);
        }

        public string RecommendedCorrectionFactor
        {
            get => Get();
            set => Set(value);
        }

        public string CorrectionFactorAbandonDescription
        {
            get => Get();
            set => Set(value);
        }

        public string CorrectionFactorAbandonTitle
        {
            get => Get();
            set => Set(value);
        }

        public string CorrectionFactorAbandonYesOption
        {
            get => Get();
            set => Set(value);
        }

        public string CorrectionFactorAbandonNoOption
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// These use the same Get and Set pattern, written on one line.
        /// </summary>
        public string Article { get => Get(); set => Set(value); }

        public string MaxIndicationsErrorCode { get => Get(); set => Set(value); }
    }
}
