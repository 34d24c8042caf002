namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData {
	public enum AdjustmentWeightType {
		NoAdjustment, BuiltIn, External
	}

	/// <summary>
	/// Separates normal display from high-resolution display.
	/// </summary>
	public enum DeviceDisplayMode {
		Normal, HighResolution
	}
}
