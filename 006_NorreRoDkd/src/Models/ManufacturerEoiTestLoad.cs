/*
 * A TestLoad with two extra boolean flags, IsLinearity and IsSensitivity.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Models
{
	public class ManufacturerEoiTestLoad : TestLoad
	{
		public bool IsLinearity { get; set; }
		public bool IsSensitivity { get; set; }
	}
}
