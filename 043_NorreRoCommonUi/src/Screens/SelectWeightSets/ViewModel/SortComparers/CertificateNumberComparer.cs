/*
 * Sorts weight-set models by the certificate number on their DTO. It uses the default string
 * comparer, so a null number sorts before any non-null one, and the shared Instance can serve
 * every sort.
 */
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;


namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers
{
	public class CertificateNumberComparer: IComparer<IWeightSetModel>
	{
		public static readonly CertificateNumberComparer Instance = new CertificateNumberComparer();

		public int Compare(IWeightSetModel x, IWeightSetModel y)
		{
			if (x is null || y is null)
			{
				return 0;
			}

			return Comparer<string>.Default.Compare(x.Dto.CertificateNumber, y.Dto.CertificateNumber);
		}
	}
}
