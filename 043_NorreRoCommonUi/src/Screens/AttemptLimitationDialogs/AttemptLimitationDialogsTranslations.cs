/*
 * Default English texts for the two dialogs about limits on updating data points. One dialog
 * covers reaching the limit and the other covers going past it. Init sets each text through a
 * property whose getter and setter pass through the base Translation class, and the attribute
 * files the set under "Common" and "AttemptLimitationDialogs".
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.AttemptLimitationDialogs
{
    [TranslationAttribute("Common", "AttemptLimitationDialogs")]
    public class AttemptLimitationDialogsTranslations : Translation
    {
        protected override void Init()
        {
            UpdateLimitReachedTitle = "Data point update";
            // Both dialogs carry the same title text, so only their headers and descriptions tell
            // them apart.
            UpdateLimitExceededTitle = "Data point update";

            UpdateLimitReachedHeader = "Data point update limit reached";
            // The three sentences are joined with +, so the trailing space on each part is what
            // separates them. The figure 5 is literal text and is not read from any value here.
            UpdateLimitReachedDescription = "Please note that the indications can be updated to a maximum of 5 attempts. " +
                                            "Updated indication values are tracked. " +
                                            "Restart of the test is required if the limit is exceeded.";

            UpdateLimitExceededHeader = "Data point update limit exceeded";
            UpdateLimitExceededDescription = "Please note that restarting a test will refresh all previously captured indications. " +
                                             "These values will still be stored as orphan data in the XML.";

            UpdateLimitReachedAccept = "OK";
            // The reached dialog's button acknowledges with OK, while the exceeded dialog's button
            // reads Restart.
            UpdateLimitExceededAccept = "Restart";
        }
        
        /// <summary>
        /// Each property below follows the same Get and Set pattern as this one.
        /// </summary>
        public string UpdateLimitReachedTitle
        {
            get => Get();
            set => Set(value);
        }
        
        public string UpdateLimitExceededTitle
        {
            get => Get();
            set => Set(value);
        }
        
        public string UpdateLimitReachedHeader
        {
            get => Get();
            set => Set(value);
        }
        
        public string UpdateLimitExceededHeader
        {
            get => Get();
            set => Set(value);
        }
        
        public string UpdateLimitReachedDescription
        {
            get => Get();
            set => Set(value);
        }

        public string UpdateLimitExceededDescription
        {
            get => Get();
            set => Set(value);
        }
        
        public string UpdateLimitReachedAccept
        {
            get => Get();
            set => Set(value);
        }

        public string UpdateLimitExceededAccept
        {
            get => Get();
            set => Set(value);
        }
    }
}
