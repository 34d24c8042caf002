namespace NorreRo.CommonUi.Screens.BusyDialog
{
	/// <summary>
	/// Predefined reasons for a busy state.
	/// </summary>
	public enum PredefinedReason
	{
		/// <summary>
		/// Explicit values keep each reason's number fixed if members are reordered.
		/// </summary>
		GeneralWaiting = 0,
		WaitingForDirectConnectionResponse = 1,
		WaitingForInstrumentResponse = 2,
	}
}
