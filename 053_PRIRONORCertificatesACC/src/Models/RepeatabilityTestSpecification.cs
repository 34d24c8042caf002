namespace PRIRONOR.Certificates.ACC.Models
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// A Class for RepeatabilityTestSpecification.
	/// </summary>
	[Serializable]
	public class RepeatabilityTestSpecification
	{
		/// <summary>
		/// Gets or sets a value indicating whether NonCalibratedWeightsUsed.
		/// </summary>
		public bool NonCalibratedWeightsUsed { get; set; }

		/// <summary>
		/// Gets or sets NumberOfReadings.
		/// </summary>
		public int NumberOfReadings { get; set; }

		/// <summary>
		/// Gets or sets TestLoad.
		/// </summary>
		public double TestLoad { get; set; }
	}
}
