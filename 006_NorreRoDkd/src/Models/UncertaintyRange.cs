/*
 * XML-serializable uncertainty data for one range: a factor and net indication, plus as-found and
 * as-left values under prefixed element names. Both constructors create their number displays,
 * while AsFound and AsLeft stay null until set.
 */
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
	public class UncertaintyRange
	{
		public UncertaintyRange()
		{
			Factor = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
			NetIndication = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
		}

		public PRIRONOR.Certificates.Common.Models.NumberDisplay Factor { get; set; }

		public PRIRONOR.Certificates.Common.Models.NumberDisplay NetIndication { get; set; }

		[XmlElement("UncertaintyRangeAsFound")]
		public UncertaintyRangeValue AsFound { get; set; }

		[XmlElement("UncertaintyRangeAsLeft")]
		public UncertaintyRangeValue AsLeft { get; set; }
	}

	public class UncertaintyRangeValue
	{
		public UncertaintyRangeValue()
		{
			Uncertainty = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
			UncertaintyPercent = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
		}

		public PRIRONOR.Certificates.Common.Models.NumberDisplay Uncertainty { get; set; }

		public PRIRONOR.Certificates.Common.Models.NumberDisplay UncertaintyPercent { get; set; }
	}
}
