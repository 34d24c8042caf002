using PRIRONOR.Translations;

namespace NorreRo.BTR.Screens.FinalScreen
{
    /// <summary>
    /// Default texts of the final screen, under "Btr"/"FinalScreen"; the date and remark fields are named by their
    /// view model properties.
    /// </summary>
    [Translation("Btr", "FinalScreen")]
    public class FinalScreenTranslations : Translation
    {
        protected override void Init()
        {
            Header = "Final Screen";
            CurrentTestDate = "Date of Test:";
            NextTestDate = "Next Test Date:";
            Remarks = "Remarks";
        }

        public string Header
        {
            get => Get();
            set => Set(value);
        }

        public string CurrentTestDate
        {
            get => Get();
            set => Set(value);
        }

        public string NextTestDate
        {
            get => Get();
            set => Set(value);
        }

        public string Remarks
        {
            get => Get();
            set => Set(value);
        }
    }
}
