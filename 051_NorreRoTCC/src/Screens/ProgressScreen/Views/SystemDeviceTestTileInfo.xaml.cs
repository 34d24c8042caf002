namespace NorreRo.TCC.Screens.ProgressScreen.Views {
	/// <summary>
	/// Interaction logic for SystemDeviceTestTileInfo.xaml
	/// </summary>
	public partial class SystemDeviceTestTileInfo {
		/// <summary>
		/// InitializeComponent loads the markup; named elements stay null until it has run.
		/// </summary>
		public SystemDeviceTestTileInfo() {
			InitializeComponent();
		}
	}
}
