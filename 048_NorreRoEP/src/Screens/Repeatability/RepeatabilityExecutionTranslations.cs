/*
 * Supplies the text for the repeatability execution screen. Each string property reads and writes
 * through the base Translation's Get and Set, and Init gives every property its English default.
 * RepeatabilityIndicationViewModelFactory receives an instance and passes it on to each indication
 * view model it creates.
 */
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Repeatability
{
    [Translation("Common", "RepeatabilityExecution")]
    public class RepeatabilityExecutionTranslations : Translation
    {
        public string IndicationInvalid
        {
            get => Get();
            set => Set(value);
        }

        public string Indications
        {
            get => Get();
            set => Set(value);
        }

        public string AddRepeatedWeighing
        {
            get => Get();
            set => Set(value);
        }
        public string DeleteRepeatedWeighing
        {
            get => Get();
            set => Set(value);
        }

        public string StandardDeviation
        {
            get => Get();
            set => Set(value);
        }

        public string TestLoadHint
        {
            get => Get();
            set => Set(value);
        }

        public string IndicationValueOutOfRange
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// All seven properties get their default here, each assigned through its own setter, so
        /// defaults go through the same Set path as any later value.
        /// </summary>
        protected override void Init()
        {
            AddRepeatedWeighing = "Add Repeated Weighing";
            DeleteRepeatedWeighing = "Delete Repeated Weighing";
            Indications = "Indications";
            IndicationInvalid = "Indication is required.";
            StandardDeviation = "Standard Deviation";
            TestLoadHint = "This is the actual test load which is used to carry out the repeatability test.";
            // The \' escape yields a plain apostrophe, so the stored text reads "Repeatability's
            // indication value is out of range".
            IndicationValueOutOfRange = "Repeatability\'s indication value is out of range";
        }
    }
}
