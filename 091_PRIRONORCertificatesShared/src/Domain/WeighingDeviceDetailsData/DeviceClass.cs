namespace PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData {
	/// <summary>
	/// Empty and NA are separate values ahead of the class codes.
	/// </summary>
	public enum DeviceClass {
		Empty, NA, I, II, III, IIIL, IIIHD, IIII
	}
}
