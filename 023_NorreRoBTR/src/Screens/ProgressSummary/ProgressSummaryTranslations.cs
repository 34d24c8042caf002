using PRIRONOR.Translations;

namespace NorreRo.BTR.Screens.ProgressSummary
{
    /// <summary>
    /// Default texts of the progress summary, under "Btr"/"ProgressSummary".
    /// </summary>
    [Translation("Btr", "ProgressSummary")]
    public class ProgressSummaryTranslations : Translation
    {
        protected override void Init()
        {
            Header = "Progress Summary";
            StartTest = "Start test";
            AllTestsMustBeFinished = "Every device test has to be finished or abandoned";
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string StartTest
        {
            get => Get();
            set => Set(value);
        }

        public string AllTestsMustBeFinished
        {
            get => Get();
            set => Set(value);
        }
    }
}
