/*
 * Serializable settings for one eccentricity test: test load, tare use, platter shape and
 * load-receptor positions.
 */
namespace PRIRONOR.Certificates.ACC.Models
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	/// <summary>
	/// A Class for EccentricityTestSpecification.
	/// </summary>
	[Serializable]
	public class EccentricityTestSpecification
	{
		/// <summary>
		/// Each int is written as a CustomLoadReceptorField element. The list is null until it is
		/// set or deserialized.
		/// </summary>
		[XmlArrayItem("CustomLoadReceptorField")]
		public List<int> CustomLoadReceptorFields { get; set; }

		public LoadReceptorLocation? LoadReceptorLoation { get; set; }

		public bool? NonCalibratedWeightsUsed { get; set; }

		public string PlatterShape { get; set; }

		public double TestLoad { get; set; }

		public bool UseTare { get; set; }

		public EccentricityTestSpecification()
		{
		}
	}
}
