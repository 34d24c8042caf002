using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicEccentricity
{
    [Translation("Awicc", "DynamicEccentricity-Validation")]
    public class DynamicEccentricityValidationTranslations : Translation
    {
        protected override void Init() {
            // The 1/3 max rule is written into this default text. The message only informs the
            // user; the decision to skip OIML tolerances and weighing counts is made by the
            // caller.
            NotOimlClosestWeighingTest = "The test load is not closest to 1/3 max, OIML tolerances and minimum # of weighings will not be applied.";
        }

        /// <summary>
        /// The test load is not closest to 1/3 max, OIML tolerances and minimum # of weighings will not be applied.
        /// </summary>
        public string NotOimlClosestWeighingTest {
            // Same Get/Set pattern as the main translations class, but stored under the validation
            // section.
            get { return Get(); }
            set { Set(value); }
        }
    }
}
