/*
 * Reports whether the device settings of a view model's current certificate differ from stored
 * specification data. It compares max n-minus-d, display mode, high resolution, temperature
 * coefficient and each range's verification value, with doubles checked by AlmostEqual. The result
 * is never null.
 */
using System.Linq;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Installers
{
	public class DeviceChangeComparer : IChangeComparer<DeviceViewModel, DkdSpecificationData>
	{
		#region IChangeComparer<DeviceViewModel,DkdSpecificationData> Members

		public bool? Compare(DeviceViewModel source, DkdSpecificationData target)
		{
			var hasChanged = false;

			hasChanged |= source.CurrentCertificate.Device.IsMaxNMinusD != target.UseMaxNMinusD;
			hasChanged |= source.CurrentCertificate.SelectedDisplayMode != target.DisplayMode;
		    hasChanged |= !source.CurrentCertificate.Device.HighResolutionValue.AlmostEqual(target.HighResolutionValue);
		    hasChanged |= !source.CurrentCertificate.TemperatureCoefficient.AlmostEqual(target.TemperatureCoefficient);

            hasChanged |= source.CurrentCertificate.Device.Ranges.Count != target.DeviceRanges.Count;
			// Ranges are compared one by one only when the counts match, since a count mismatch
			// has already set the flag. For example, source numbers 1,2 against target 2,3: range
			// 1 is missing, so this counts as a change.
			if (source.CurrentCertificate.Device.Ranges.Count == target.DeviceRanges.Count)
			{
				for (var i = 0; i < source.CurrentCertificate.Device.Ranges.Count; i++)
				{
					var range = source.CurrentCertificate.Device.Ranges[i];
					// Ranges are matched by Number, not by position; a range number missing
					// from the specification counts as a change.
					if (!target.DeviceRanges.Any(x => x.Number == range.Number))
					{
						hasChanged = true;
						continue;
					}
					// If the specification holds duplicate numbers, the first match is used.
					var spec = target.DeviceRanges.First(x => x.Number == range.Number);

				    hasChanged |= !range.Verification.AlmostEqual(spec.Verification);
				}
			}

			return hasChanged;
		}

		#endregion
	}
}
