using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.Conditions
{
    [Translation("Awicc", "Conditions-SensitivityAdjustment")]
    public class SensitivityAdjustmentTranslations : Translation
    {
        /// <summary>
        /// Member for the Sensitivity Adjustment made with.
        /// </summary>
        public string AdjustmentMade
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the External Weight.
        /// </summary>
        public string ExternalWeight
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Weight Note.
        /// </summary>
        public string WeightNote
        {
            get => Get();
            set => Set(value);
        }

        /// <inheritdoc />
        protected override void Init()
        {
            // {0} is filled with the test name when the text is formatted; a translation that
            // leaves out the placeholder drops the test name, and one that adds {1} fails with a
            // FormatException.
            AdjustmentMade = "A Sensitivity Adjustment was made prior to the {0} test";
            ExternalWeight = "External Weight";
            WeightNote     = "Weight Note";
        }
    }

    [Translation("Awicc", "Conditions-SensitivityAdjustment-Validations")]
    public sealed class SensitivityAdjustmentValidationTranslations : Translation
    {
        /// <summary>
        /// Member for the Weight Note maximum characters validation.
        /// </summary>
        public string ExternalWeightNoteMaxChars
        {
            get => Get();
            set => Set(value);
        }

        /// <inheritdoc />
        protected override void Init()
        {
            // {0} takes the maximum length of the note, so the number shown follows the validator
            // and not this text.
            ExternalWeightNoteMaxChars = "Weight Note cannot be longer than {0} characters";
        }
    }
}
