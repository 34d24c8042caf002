using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.SystemScreen
{
    /// <summary>
    /// Default English texts for the system screen (the devices of the measuring system).
    /// </summary>
    [Translation("TCC", "SystemScreen")]
    public class SystemScreenTranslations : Translation
    {
        protected override void Init()
        {
            Header = "System";
            Title = "System";
            DSenses = "Sensors";
            BuretteDrives = "Burette Drives";
            InformationButtonContent = "Get Information";
            ReloadButtonContent = "Reload Devices";
        }

        public string Header
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string Title
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string DSenses
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string BuretteDrives
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string InformationButtonContent
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string ReloadButtonContent
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
