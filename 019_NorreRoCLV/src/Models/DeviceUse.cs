/*
 * Holds the answers about a device's intended use, installation, minimum net load and seal status,
 * each null until answered.
 */
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.Models
{
	public class DeviceUse
	{
		public YesNoOptions? IntendedUse { get; set; }

		public YesNoOptions? InstallationDetails { get; set; }

		public YesNoOptions? MinimumNetLoad { get; set; }

		public SealStatusOption? SealStatus { get; set; }

		/// <summary>
		/// Resets every answer to unanswered.
		/// </summary>
		public void ClearTest()
		{
			IntendedUse = null;
			InstallationDetails = null;
			MinimumNetLoad = null;
			SealStatus = null;
		}
	}
}
