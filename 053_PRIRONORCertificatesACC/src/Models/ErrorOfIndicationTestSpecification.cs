namespace PRIRONOR.Certificates.ACC.Models
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A Class for ErrorOfIndicationTestSpecification.
    /// </summary>
    [Serializable]
	public class ErrorOfIndicationTestSpecification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorOfIndicationTestSpecification"/> class.
		/// </summary>
		public ErrorOfIndicationTestSpecification()
		{
			// Starts with no points so callers can add to the list without a null check.
			ErrorOfIndicationTestPoints = new List<ErrorOfIndicationPointSpecification>();
		}

		/// <summary>
		/// Gets or sets the point specifications.
		/// </summary>
		public List<ErrorOfIndicationPointSpecification> ErrorOfIndicationTestPoints { get; set; }
	}
}
