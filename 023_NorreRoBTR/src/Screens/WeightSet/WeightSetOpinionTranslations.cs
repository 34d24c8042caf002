/*
 * Holds the translatable texts shown for weight-set opinions. Each property is stored by name
 * through the base Translation Get and Set. Init fills in the English defaults that
 * BtrWeightSetOpinionMapper picks from.
 */
using PRIRONOR.Translations;

namespace NorreRo.BTR.Screens.WeightSet
{
    [Translation("Btr", "WeightSet-Opinions")]
    public class WeightSetOpinionTranslations : Translation
    {
        /// <summary>
        /// Each value set here goes through the property setters, so it is stored under the same
        /// key the getters read.
        /// </summary>
        protected override void Init()
        {
            this.MostAccurateDevices = "The weight set have to be at least E2 or ASTM1";
            this.AccurateDevices = "The weight set have to be at least F1 or ASTM3";
            this.CalibrationDueDate = "Test equipment calibration due date is ending soon";
            this.MixedWeightSystem = "Mixed weight system not allowed";
            // Must keep exactly one {0} placeholder, which BtrWeightSetOpinionMapper fills with
            // the number of days past calibration.
            this.OverdueFormat = "Test equipment is {0} days overdue";
            this.EmptyWeightSet = "Weight set is empty";
            this.MixedWeightStandards = "Mixed weight standards are not allowed";
            this.DeviceWeightSystem = "Weight set has to be the same weighing system as device";
            this.FnwDisallowed = "French National Weights are disallowed for BTR";
        }

        public string MostAccurateDevices
        {
            // The key is the property name taken by nameof, so renaming a property also changes
            // the key its text is stored and looked up under.
            get => this.Get(nameof(this.MostAccurateDevices));
            set => this.Set(value, nameof(this.MostAccurateDevices));
        }
        public string AccurateDevices
        {
            get => this.Get(nameof(this.AccurateDevices));
            set => this.Set(value, nameof(this.AccurateDevices));
        }
        public string CalibrationDueDate
        {
            get => this.Get(nameof(this.CalibrationDueDate));
            set => this.Set(value, nameof(this.CalibrationDueDate));
        }
        public string MixedWeightSystem
        {
            get => this.Get(nameof(this.MixedWeightSystem));
            set => this.Set(value, nameof(this.MixedWeightSystem));
        }
        public string OverdueFormat
        {
            get => this.Get(nameof(this.OverdueFormat));
            set => this.Set(value, nameof(this.OverdueFormat));
        }
        public string EmptyWeightSet
        {
            get => this.Get(nameof(this.EmptyWeightSet));
            set => this.Set(value, nameof(this.EmptyWeightSet));
        }
        public string MixedWeightStandards
        {
            get => this.Get(nameof(this.MixedWeightStandards));
            set => this.Set(value, nameof(this.MixedWeightStandards));
        }
        public string DeviceWeightSystem
        {
            get => this.Get(nameof(this.DeviceWeightSystem));
            set => this.Set(value, nameof(this.DeviceWeightSystem));
        }
        public string FnwDisallowed
        {
            get => this.Get(nameof(this.FnwDisallowed));
            set => this.Set(value, nameof(this.FnwDisallowed));
        }
    }
}
