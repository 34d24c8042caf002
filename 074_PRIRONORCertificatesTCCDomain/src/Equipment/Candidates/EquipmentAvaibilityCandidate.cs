using System.CodeDom.Compiler;


namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates
{
	/// <summary>
	/// All three flags must be given at construction; init setters still allow with-expressions,
	/// and equality compares every flag.
	/// </summary>
	public record EquipmentAvaibilityCandidate(bool IsCoulometericCertificate, bool IsBuretteDriveAvailable, bool IsDSensAvailable)
	{
		public bool IsCoulometericCertificate { get; init; } = IsCoulometericCertificate;
		/// Gets or inits a value indicating whether this instance is drive available.
		public bool IsBuretteDriveAvailable { get; init; } = IsBuretteDriveAvailable;
		public bool IsDSensAvailable { get; init; } = IsDSensAvailable;
	}
}
