namespace PRIRONOR.Certificates.ACC.Models
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// A Class for SmartCalTestSpecification.
    /// </summary>
    [Serializable]
	public class SmartCalTestSpecification
	{
		/// <summary>
		/// Gets or sets a value indicating whether include on printout.
		/// </summary>
		public bool IncludeOnPrintout { get; set; }
	}
}
