using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.ProgressSummary
{
    /// <summary>
    /// Default texts of the progress summary, under "Ep"/"ProgressSummary".
    /// </summary>
    [Translation("Ep", "ProgressSummary")]
    public class ProgressSummaryTranslations : Translation
    {
        protected override void Init()
        {
            Header = "Progress Summary";
            AsFound = "As Found";
            AsLeftTitle = "As Left";
            AllTestsMustBeFinished = "Every test has to be finished";
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string AsFound
        {
            get => Get();
            set => Set(value);
        }

        public string AsLeftTitle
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
