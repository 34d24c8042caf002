/*
 * Reports whether the method settings of a view model's current certificate differ from stored
 * specification data. It compares selected annexes, tolerance annex, additional points, weighing
 * accuracy, safety factor, smallest net weight and the number of error-of-indication points, with
 * doubles checked by AlmostEqual. The result is never null.
 */
using System.Linq;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Installers
{
	public class MethodChangeComparer : IChangeComparer<MethodViewModel, DkdSpecificationData>
	{
		#region IChangeComparer<MethodViewModel,DkdSpecificationData> Members

		public bool? Compare(MethodViewModel source, DkdSpecificationData target)
		{
			var hasChanged = false;

			hasChanged |= source.CurrentCertificate.SelectedAnnexes.Count != target.SelectedAnnexes.Count;
			// A membership test only, so the same annexes in another order count as unchanged.
			hasChanged |= source.CurrentCertificate.SelectedAnnexes.Any(x => !target.SelectedAnnexes.Contains(x));
			hasChanged |= source.CurrentCertificate.SelectedToleranceAnnex != target.SelectedToleranceAnnex;
			hasChanged |= source.CurrentCertificate.AdditionalPoints.Count != target.AdditionalEoiPoints.Count;
			hasChanged |= !source.CurrentCertificate.RequiredWeighingAccuracy.AlmostEqual(target.RequiredWeighingAccuracy);
            hasChanged |= !source.CurrentCertificate.SafetyFactor.AlmostEqual(target.SafetyFactor);
		    hasChanged |= !source.CurrentCertificate.SmallestNetWeight.AlmostEqual(target.SmallestNetWeight);

			if (source.CurrentCertificate.AdditionalPoints.Count == target.AdditionalEoiPoints.Count)
			{
				// Unlike device ranges, additional points are matched by position: Tare against
				// Tare, and Load against the target's TestLoad.
				for (var i = 0; i < source.CurrentCertificate.AdditionalPoints.Count; i++)
				{
					var additionalPoint = source.CurrentCertificate.AdditionalPoints[i];
					// Because the counts are equal, the index is always in range here, so null
					// comes only from a null entry in the target list.
					var additionalPointTarget = target.AdditionalEoiPoints.Count > i ? target.AdditionalEoiPoints[i] : null;
					if (additionalPointTarget == null)
					{
						hasChanged = true;
					}
					else
					{
					    hasChanged |= !additionalPoint.Tare.AlmostEqual(additionalPointTarget.Tare);
					    hasChanged |= !additionalPoint.Load.AlmostEqual(additionalPointTarget.TestLoad);
					}
				}
			}

			hasChanged |= source.CurrentCertificate.NumberOfErrorOfIndicationPoints != target.NumberOfErrorOfIndicationPoints;

			return hasChanged;
		}

		#endregion
	}
}
