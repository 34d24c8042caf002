namespace NorreRo.CommonUi.Titrators.Screens.Progress.Views
{
    /// <summary>
    /// Logique d'interaction pour TileTestButton.xaml
    /// </summary>
    public partial class TileTestButton
    {

        public TileTestButton()
        {
            // Loads TileTestButton.xaml; without this call the control renders empty.
            InitializeComponent();
        }
    }
}
