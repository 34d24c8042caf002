/*
 * Holds the English default texts for the weight-set opinion messages under the Awicc /
 * WeightSet-Opinions translation keys. Each property reads and writes its value through the base
 * Get and Set, keyed by its own name.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Opinions.WeightsetOpinions;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.WeightSet
{
    [Translation("Awicc", "WeightSet-Opinions")]
    public class WeightSetOpinionTranslations : Translation
    {
        /// <summary>
        /// The defaults are assigned through the property setters, so they are stored under the
        /// same keys that the getters read.
        /// </summary>
        protected override void Init()
        {
            CalibrationDueDate = "Test equipment Calibration Due";
            MixedWeightSystem = "Mixed weight system not allowed";
            // The mapper fills {0} with the number of days past calibration, so the text must keep
            // exactly one placeholder at index 0.
            OverdueFormat = "Test equipment is {0} days overdue";
            NoCmv =
                "Only weight sets which contain actual (CMV) values are shown, as the procedure calls for the use of actual (CMV) values for the weights.";
            FRNationalWeight =
                "French National weight sets cannot be used for certificate type AWICC";
        }

        public string CalibrationDueDate
        {
            get => Get(nameof(CalibrationDueDate));
            set => Set(value, nameof(CalibrationDueDate));
        }

        public string MixedWeightSystem
        {
            get => Get(nameof(MixedWeightSystem));
            set => Set(value, nameof(MixedWeightSystem));
        }

        public string OverdueFormat
        {
            get => Get(nameof(OverdueFormat));
            set => Set(value, nameof(OverdueFormat));
        }

        public string NoCmv
        {
            get => Get(nameof(NoCmv));
            set => Set(value, nameof(NoCmv));
        }

        public string FRNationalWeight
        {
            get => Get(nameof(FRNationalWeight));
            set => Set(value, nameof(FRNationalWeight));
        }
    }
}
