namespace PRIRONOR.Certificates.ACC.Models
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A Class for SmartCalSpecification.
    /// </summary>
    [Serializable]
    public class SmartCalSpecification
	{
		/// <summary>
		/// Gets or sets the information for the smartcal test.
		/// </summary>
		public SmartCalTestSpecification AsFoundSpecification { get; set; }

		/// <summary>
		/// Gets or sets the information for the smartcal test.
		/// </summary>
		public SmartCalTestSpecification AsLeftSpecification { get; set; }

		/// <summary>
		/// Gets or sets settings for smartcal test
		/// </summary>
		public SmartCalSettingsSpecification Settings { get; set; }
	}
}
