namespace PRIRONOR.Certificates.ACC.Models
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A Class for SmartCalSettingsSpecification.
    /// </summary>
    [Serializable]
	public class SmartCalSettingsSpecification
	{
		/// <summary>
		/// Gets or sets a value indicating whether AsFoundStartWarm.
		/// </summary>
		public bool AsFoundStartWarm { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether AsLeftStartWarm.
		/// </summary>
		public bool AsLeftStartWarm { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether cSmartCalType.
		/// </summary>
		public bool cSmartCalType { get; set; }

		/// <summary>
		/// Gets or sets DisplayUnit.
		/// </summary>
		public string DisplayUnit { get; set; }

		/// <summary>
		/// Gets or sets TestTemperature.
		/// </summary>
		public double TestTemperature { get; set; }
	}
}
