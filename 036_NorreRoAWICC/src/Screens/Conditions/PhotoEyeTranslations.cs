using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.Conditions
{
    /// <summary>
    /// Derives from Translation and not from MasterTranslations, so none of the master texts or a
    /// Title come with this group.
    /// </summary>
    [Translation("Awicc", "PhotoEye")]
    public class PhotoEyeTranslations : Translation
    {
        /// <summary>
        /// Member for the Lane.
        /// </summary>
        public string Lane
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Entry Photo-eye / Light Barrier.
        /// </summary>
        public string EntryPhotoEye
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Exit Photo-eye / Light Barrier.
        /// </summary>
        public string ExitPhotoEye
        {
            get => Get();
            set => Set(value);
        }


        /// <summary>
        /// Member for the Entry Photo-eye Required.
        /// </summary>
        public string EntryPhotoEyeRequired
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Entry Photo-eye Measurement max value error.
        /// </summary>
        public string EntryPhotoEyeMeasurementMaxValueError
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Entry Photo-eye Measurement required value error.
        /// </summary>
        public string EntryPhotoEyeMeasurementRequired
        {
            get => Get();
            set => Set(value);
        }

        /// <summary>
        /// Member for the Entry Photo-eye Measurement decimal places error.
        /// </summary>
        public string EntryPhotoEyeMeasurementDecimalPlaceError
        {
            get => Get();
            set => Set(value);
        }

        /// <inheritdoc />
        protected override void Init()
        {
            // No base.Init call here, unlike the conditions texts, so only the entries below get
            // defaults.
            Lane                                        = "Lane";
            // Only the entry label ends with a colon; screens that add their own colon after it
            // would show two.
            EntryPhotoEye                               = "Entry Photo-eye / Light Barrier:";
            ExitPhotoEye                                = "Exit Photo-eye / Light Barrier";
            EntryPhotoEyeRequired                       = "Entry Photo-eye is required";
            // The limit of 1000000 is written into the text and has to match the measurement
            // validation by hand.
            EntryPhotoEyeMeasurementMaxValueError       = "Value has to be smaller than 1000000";
            // Says that zero is refused only when there is no exit eye, so the wording has to
            // change along with that rule.
            EntryPhotoEyeMeasurementRequired            = "The measurement must be greater or less than zero if no exit eye exists";
            EntryPhotoEyeMeasurementDecimalPlaceError   = "Value can't have more than 1 decimal place";
        }
    }
}
