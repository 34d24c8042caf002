namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for CoulometerBoardTestTileInfo.xaml
	/// </summary>
	public partial class CoulometerBoardTestTileInfo {
		/// <summary>
		/// InitializeComponent loads the markup; named elements stay null until it has run.
		/// </summary>
		public CoulometerBoardTestTileInfo() {
			InitializeComponent();
		}
	}
}
