namespace PRIRONOR.Certificates.ACC.Models
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	/// <summary>
	/// Specification for temperature test.
	/// </summary>
	[Serializable]
	public class TemperatureTestSpecification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TemperatureTestSpecification"/> class.
		/// </summary>
		public TemperatureTestSpecification()
		{
			// Starts with no temperature points and an empty SmartCal specification, whose child
			// objects are left null.
			this.TemperatureTestPoints = new List<double>();
			this.SmartCalSpecification = new SmartCalSpecification();
		}

		/// <summary>
		/// Gets or sets the smart cal specification.
		/// </summary>
		public SmartCalSpecification SmartCalSpecification { get; set; }

		/// <summary>
		/// Gets or sets the temperature test points.
		/// </summary>
		public List<double> TemperatureTestPoints { get; set; }
	}
}
