/*
 * XML-serializable uncertainty points for the as-found and as-left states, stored under prefixed
 * element names. Each point set's constructor fills in its two number displays, so neither is null
 * after construction.
 */
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
	public class MeasurementUncertainty
	{
		[XmlElement("MeasurementUncertaintyAsFound")]
		public UncertaintyPoints AsFound { get; set; }

		[XmlElement("MeasurementUncertaintyAsLeft")]
		public UncertaintyPoints AsLeft { get; set; }
	}

	/// <summary>
	/// The XmlSerializer builds this through the parameterless constructor, so a missing element
	/// keeps its freshly created NumberDisplay.
	/// </summary>
	public class UncertaintyPoints
	{
		public UncertaintyPoints()
		{
			ApproximationOfTheErrorOfIndication = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
			UncertaintyOfTheApproximatedErrorOfIndication = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
		}

		public PRIRONOR.Certificates.Common.Models.NumberDisplay ApproximationOfTheErrorOfIndication { get; set; }

		public PRIRONOR.Certificates.Common.Models.NumberDisplay UncertaintyOfTheApproximatedErrorOfIndication { get; set; }

		public bool ValidationOfTheApproximation { get; set; }
	}
}
