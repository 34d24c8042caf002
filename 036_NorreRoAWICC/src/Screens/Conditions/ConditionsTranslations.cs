using NorreRo.AWICC.Master;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.Conditions
{
    /// <summary>
    /// The two attribute arguments pick the area and section these texts are filed under, so other
    /// screens looking them up by this pair find nothing if either string changes.
    /// </summary>
    [Translation("Awicc", "Conditions")]
    public class ConditionsTranslations : MasterTranslations
    {
        /// <summary>
        /// Member for the Environmental Conditions header.
        /// </summary>
        public string EnvironmentalConditions
        {
            // Get and Set take no key here, so the stored text is tied to the property name;
            // renaming a property leaves its existing translations behind.
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Device Configurations.
        /// </summary>
        public string DeviceConfigurations
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Photo Eye Placement header.
        /// </summary>
        public string PhotoEyePlacementHeader
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Configured Inbound Belt Speed.
        /// </summary>
        public string ConfiguredBeltSpeedInbound
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Configured Outbound Belt Speed.
        /// </summary>
        public string ConfiguredBeltSpeedOutbound
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Belt Speeds header.
        /// </summary>
        public string BeltSpeedsHeader
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Belt Speed value too big error.
        /// </summary>
        public string BeltSpeedTooBigError
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Belt Speed value have to be greater than zero error.
        /// </summary>
        public string BeltSpeedGreaterThanZeroValueError
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Value is required field validation.
        /// </summary>
        public string Required
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Belt Speed exceeds 1 decimal place error.
        /// </summary>
        public string BeltSpeedDecimalPlacesError
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Test Conditions header.
        /// </summary>
        public string TestConditionsHeader
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Photo Eyes As Found Stage rule.
        /// </summary>
        public string PhotoEyesAsFoundStageRule
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Photo Eyes As Left Stage rule.
        /// </summary>
        public string PhotoEyesAsLeftStageRule
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Configured Speed Not In Speed Units confirmation.
        /// </summary>
        public string ConfiguredSpeedNotInSpeedUnits
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Configured Speed field name.
        /// </summary>
        public string Speed
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the 'High' text.
        /// </summary>
        public string High
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the 'Medium' text.
        /// </summary>
        public string Medium
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the 'Low' text.
        /// </summary>
        public string Low
        {
            get => Get();
            set => Set(value);
        }

        /// <inheritdoc />
        protected override void Init()
        {
            // Base Init runs first so the inherited texts are set up before the ones below; Title
            // is assigned after it, so this screen's title replaces whatever the base gave.
            base.Init();
            Title                               = "Test Conditions";
            EnvironmentalConditions             = "Environmental Conditions";
            DeviceConfigurations                = "Device Configurations";
            // The property keeps the photo-eye name while the default English text says light
            // barrier, so code and displayed text use different terms for the same thing.
            PhotoEyePlacementHeader             = "Weighing Light Barrier Placement";
            ConfiguredBeltSpeedInbound          = "Configured Inbound Belt Speed";
            ConfiguredBeltSpeedOutbound         = "Configured Outbound Belt Speed";
            BeltSpeedsHeader                    = "Belt Speeds";
            // The limit of 1000 is written into the text, so it must be edited by hand whenever
            // the belt speed validation limit changes.
            BeltSpeedTooBigError                = "Value have to be smaller than 1000";
            BeltSpeedGreaterThanZeroValueError  = "Speed must be greater than zero";
            Required                            = "Value required";
            // Shares its wording with the photo-eye decimal place error but is a separate entry,
            // so each can be translated on its own.
            BeltSpeedDecimalPlacesError         = "Value can't have more than 1 decimal place";
            // Has the same default text as Title, but it is a separate entry that can be
            // translated differently.
            TestConditionsHeader                = "Test Conditions";
            // As Found records what the software is configured with, and As Left records the
            // physical measurement, so the two rules read differently on purpose.
            PhotoEyesAsFoundStageRule           = "Record the photo-eye placement as it appears in the AWI software.";
            PhotoEyesAsLeftStageRule            = "Record the photo-eye placement as measured.";
            ConfiguredSpeedNotInSpeedUnits      = "Configured Speed not in Speed Units";
            Speed                               = "Configured Speed";
            High                                = "High";
            Medium                              = "Medium";
            Low                                 = "Low";
        }
    }
}
