namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData {
	public enum AdjustmentWeightType {
		NoAdjustment, BuiltIn, External
	}

	/// <summary>
	/// Separates normal display from high-resolution display.
	/// </summary>
	public enum DeviceDisplayMode {
		Normal, HighResolution,
		/// <summary>
		/// Whole numbers in steps of the device's integer resolution (the value of
		/// Shared.Domain.Device.DeviceDisplayMode.Integer, which the EP screens choose).
		/// </summary>
		Integer
	}
}
