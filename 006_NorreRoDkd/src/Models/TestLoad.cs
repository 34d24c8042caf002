/*
 * Adds to the core TestLoad the EURAMET and annex flags, the associated tolerance type and an
 * optional tolerance value.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Models
{
	public class TestLoad : Core.Models.TestLoad
	{
		public bool IsEuramet { get; set; }

		public bool IsAnnex { get; set; }

		public ToleranceType AssociatedTolerance { get; set; }

		/// <summary>
		/// Null when no tolerance applies, for example when the selected tolerance annex is None.
		/// </summary>
		public double? Tolerance { get; set; }
	}
}
