/*
 * Holds the English default texts for the abandon and restart test dialogs: titles, headers,
 * reason labels, a hint, a warning and button captions. Init assigns each default through the
 * property setters, and every getter and setter delegates to the Translation base's Get and Set,
 * so the dialogs bind to these properties rather than to literals.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.CancelTestDialog
{
    /// <summary>
    /// The attribute tags this set with the strings Common and CancelTestDialog.
    /// </summary>
    [Translation("Common", "CancelTestDialog")]
    public class CancelTestDialogTranslations : Translation
    {
        /// <summary>
        /// Gives each of the fifteen properties below a default; a property added later also needs
        /// a line here, or it gets no default from this method.
        /// </summary>
        protected override void Init()
        {
            this.AbandoningTitle = "Abandon test";
            this.RestartingTitle = "Restart test";

            this.AbandoningHeader = "You are ABANDONING this test:";
            this.RestartingHeader = "Provide a reason for RESTARTING this test:";

            // Restart reason labels; DefaultRestartTestReasonsProvider binds the first three of
            // these to ValueChangeReason values.
            this.TestInterrupted = "Test was interrupted";
            this.TechnicalMalfunction = "Technical malfunction of device or software";
            this.IncorrectTestSetupParams = "Incorrect test setup parameters";
            this.EnvironmentalDisturbanceCausedAnIssueWithTheReadings = "Environmental disturbance caused an issue with the readings";
            this.HandlingError = "Handling error";
            this.FailureOfTestsRequiresTroubleShooting = "Failure of Test requires troubleshooting";

            // Only the abandon path has a hint and only the restart path has a warning; each goes
            // with the matching title and header above.
            this.AbandoningHint = "This test will not appear on the Certificate";
            this.RestartingWarning = "All confirmed test indications will be logged in the audit file and reset if you proceed";

            this.Continue = "Return to test to CONTINUE execution";
            this.Abandon = "ABANDON Test";
            this.Restart = "RESTART Test";
        }

        /// <summary>
        /// Both accessors call the base class's parameterless Get and Set, so adding a text means
        /// copying this shape and adding its default in Init.
        /// </summary>
        public string AbandoningTitle
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string RestartingTitle
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string AbandoningHeader
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string RestartingHeader
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string TestInterrupted
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string TechnicalMalfunction
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string IncorrectTestSetupParams
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string EnvironmentalDisturbanceCausedAnIssueWithTheReadings
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string HandlingError
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string FailureOfTestsRequiresTroubleShooting
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string AbandoningHint
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string RestartingWarning
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string Continue
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string Abandon
        {
            get => this.Get();
            set => this.Set(value);
        }

        public string Restart
        {
            get => this.Get();
            set => this.Set(value);
        }
    }
}
