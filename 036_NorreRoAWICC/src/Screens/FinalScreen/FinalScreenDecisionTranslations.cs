/*
 * Holds the texts of the yes/no prompt shown before moving on to the final screen: a title, a
 * message, and a label for each choice. Each property reads and writes through the base class's
 * Get and Set with its own name as the key, and Init fills in the English defaults.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.FinalScreen
{
    /// <summary>
    /// Defines the translations for the decision to proceed to the Final Screen.
    /// </summary>
    [TranslationAttribute("Awicc", "FinalScreen-Decision")]
    public class FinalScreenDecisionTranslations : Translation
    {
        /// <summary>
        /// Initializes translation values.
        /// </summary>
        protected override void Init()
        {
            // The yes label and the title below have the same English text but separate keys, so
            // each can be translated differently.
            ProceedToFinalScreenYesDescription  = "Proceed to Final screen";
            ProceedToFinalScreenNoDescription   = "Stay on this screen";
            ProceedToFinalScreenTitle      = "Proceed to Final screen";
            // The three sentences are joined with Environment.NewLine, so the default becomes
            // three lines. The separator is the one on the machine where Init runs, for example
            // "\r\n" on Windows.
            ProceedToFinalScreenDescription = "You are proceeding to the Final screen to complete the certificate." + System.Environment.NewLine 
                                            + "You will not be able to navigate away from that screen once it appears." + System.Environment.NewLine
                                            + "Do you want to proceed?";
        }

        public string ProceedToFinalScreenYesDescription
        {
            get { return Get("ProceedToFinalScreenYesDescription"); }
            set { Set(value, "ProceedToFinalScreenYesDescription"); }
        }

        public string ProceedToFinalScreenNoDescription
        {
            get { return Get("ProceedToFinalScreenNoDescription"); }
            set { Set(value, "ProceedToFinalScreenNoDescription"); }
        }

        public string ProceedToFinalScreenTitle
        {
            get { return Get("ProceedToFinalScreenTitle"); }
            set { Set(value, "ProceedToFinalScreenTitle"); }
        }

        public string ProceedToFinalScreenDescription
        {
            get { return Get("ProceedToFinalScreenDescription"); }
            set { Set(value, "ProceedToFinalScreenDescription"); }
        }
    }
}
