/*
 * Adds one AWICC message about reaching the device's max capacity to the shared weight-set
 * selection validation texts. Init calls the base first, so the inherited defaults are set before
 * this one.
 */
using NorreRo.CommonUi.Screens.SelectWeightSets;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.WeightSet
{
    [Translation("Awicc", "WeightSetScreen-Validation")]
    public sealed class WeightSetSelectionValidationTranslations : SelectWeightSetValidationTranslations
    {
        protected override void Init()
        {
            base.Init();
            SufficientWeightsNotSelected =
                "Sufficient weights have not been selected to create a test load at the max capacity of the device";
        }

        public string SufficientWeightsNotSelected
        {
            get => Get(nameof(SufficientWeightsNotSelected));
            set => Set(value, nameof(SufficientWeightsNotSelected));
        }
    }
}
