/*
 * XML-serializable uncertainty values for one range, identified by RangeNumber, with as-found and
 * as-left sets under prefixed element names. The values class creates all four number displays,
 * but AsFound and AsLeft themselves stay null until set.
 */
using System.Xml.Serialization;

namespace NorreRo.Dkd.Models
{
	public class RangeUncertainty
	{
		public int RangeNumber { get; set; }

		[XmlElement("RangeUncertaintyAsFound")]
		public RangeUncertaintyValues AsFound { get; set; }

		[XmlElement("RangeUncertaintyAsLeft")]
		public RangeUncertaintyValues AsLeft { get; set; }
	}

	public class RangeUncertaintyValues
	{
		public RangeUncertaintyValues()
		{
			UwMin = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
			UwMax = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
			Alpha = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
			Beta = new PRIRONOR.Certificates.Common.Models.NumberDisplay();
		}

		public PRIRONOR.Certificates.Common.Models.NumberDisplay UwMin { get; set; }

		public PRIRONOR.Certificates.Common.Models.NumberDisplay UwMax { get; set; }

		public PRIRONOR.Certificates.Common.Models.NumberDisplay Alpha { get; set; }

		public PRIRONOR.Certificates.Common.Models.NumberDisplay Beta { get; set; }
	}
}
