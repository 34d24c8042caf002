/*
 * Builds the default eccentricity test loads for a certificate and passes weight lookups on to the
 * injected weight selection. GetDefaultTestLoads handles two cases. For as-left or resumed
 * worksheets, it copies the loads of the existing tests. Otherwise it derives new loads from the
 * device's maximum capacity: a minimum load of one third, rounded up to the readability, and a
 * suggested load that a specification entry can replace. The selected tolerance annex then decides
 * whether that load also serves as the annex load, or whether a separate manufacturer
 * reference-weight load is added.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Calculations.Impl
{
	internal class EccentricityCalculations : IEccentricityCalculations
	{
		private readonly IWeightUnitConversion _conversion;
		private readonly IWeightSelection _weightSelection;
		private readonly IGeneralCalculations _generalCalculations;

		public EccentricityCalculations(IWeightUnitConversion conversion,
			IWeightSelection weightSelection, IGeneralCalculations generalCalculations)
		{
			_conversion = conversion;
			_weightSelection = weightSelection;
			_generalCalculations = generalCalculations;
		}

		#region IEccentricityCalculations Members

		public CmvResult GetCmv(IDkdCertificate certificate, double value)
		{
			// Picks weights from the certificate's selected set for the value, in the device's
			// unit, and passes on the certificate's UseCmv flag.
			return _weightSelection.GetCmv(certificate.SelectedWeights, value,
				certificate.Device.UnitOfMeasure, certificate.UseCmv);
		}

		private double GetMaxTestLoad(IDkdCertificate certificate)
		{
			return certificate.Device.GetMaxCapacity(0);
		}

		private double GetMinTestLoad(IDkdCertificate certificate, double max)
		{
			// Rounds max/3 up to the readability found at that load. For example, max 200 with
			// readability 0.5 gives 66.67, which rounds up to 67.
			var load = max / 3;
			var readability = certificate.Device.GetReadability(load);
			return (max / 3).CeilingToNearest(readability);
		}

		private double GetTestLoad(IDkdCertificate certificate, double min, double max, int position)
		{
		    // Specification entries are matched by position: position 1 takes the first entry, and
		    // a missing entry gives null.
		    var spec = certificate.Specification.EccentricitySpecs.Where((x, i) => i == position - 1).FirstOrDefault();

            double testLoad;
            // Without an enabled specification entry, max/3 is rounded up to a multiple of 10, or
            // of 1 when max is below 10. For example, max 200 gives 66.67 and then 70, and max 6
            // gives 2.
            if (certificate.Specification.ShouldUse && spec != null)
            {
                testLoad = spec.TestLoad;
            }
            else
            {
                testLoad = max / 3d;
                testLoad = max >= 10 ? testLoad.CeilingToNearest(10) : testLoad.CeilingToNearest(1);
            }

			return testLoad;
		}

		public IList<TestLoad> GetDefaultTestLoads(IDkdCertificate certificate)
		{
			var results = new List<TestLoad>();

			// Existing tests are returned as locked loads, so their values are not recalculated;
			// annex tests take the certificate's current tolerance annex.
			if (certificate.CurrentOption == Options.AsLeft || certificate.IsResumedWorksheet)
			{
                foreach (var item in certificate.Eccentricity.Tests)
                {
                    var itemTolerance = item is IHasTolerance ? ((IHasTolerance)item).Tolerance.ActualValue : (double?)null;
					results.Add(new TestLoad
					{
						IsEuramet = item.IsEuramet,
						IsAnnex = item.IsAnnex,
						AssociatedTolerance = item.IsAnnex ? certificate.SelectedToleranceAnnex : ToleranceType.None,
						Load = item.TestLoad,
						IsLocked = true,
						Tolerance = itemTolerance
					});
				}
				
				return results;
			}

			var max = GetMaxTestLoad(certificate);
			var min = GetMinTestLoad(certificate, max);
			var testLoad = GetTestLoad(certificate, min, max, 1);
			double? tolerance = null;

			var specs = new List<double>();
			if (certificate.Specification.ShouldUse)
			{
				// When present, the first specification load replaces the computed load in the
				// results below.
				specs = certificate.Specification.EccentricitySpecs.Select(x => x.TestLoad).ToList();
			}

			if (certificate.SelectedToleranceAnnex == ToleranceType.Customer)
			{
				tolerance = certificate.CustomerTolerances.EccentricityTolerance;
			}

			if (certificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
			{
				var load = certificate.Device.EccentricitySettings.ReferenceWeight;
				tolerance = certificate.Device.EccentricitySettings.Tolerance;

				// A reference weight at or above the minimum load serves as both the EURAMET and
				// the annex load. A lighter one needs a separate adjustable EURAMET load as well
				// as the locked reference load.
				if (certificate.Device.EccentricitySettings.ReferenceWeight >= min)
				{
					results.Add(new TestLoad
					{
						IsEuramet = true,
						IsAnnex = true,
						AssociatedTolerance = ToleranceType.Manufacturer,
						Load = load,
						IsLocked = true,
						Tolerance = tolerance,
					});
				}
				else
				{
					results.Add(new TestLoad
					{
						IsEuramet = true,
						Load = specs.Count > 0 ? specs[0] : testLoad,
						Min = min,
						Max = max,
					});

					results.Add(new TestLoad
					{
						IsAnnex = true,
						AssociatedTolerance = ToleranceType.Manufacturer,
						Load = load,
						IsLocked = true,
						Tolerance = tolerance,
					});
				}
			}
			else
			{
				// Here tolerance is non-null only for the Customer annex. So Customer counts as an
				// annex only when a customer tolerance exists, while Verification and Process
				// always count.
				var isAnnex = ((certificate.SelectedToleranceAnnex != ToleranceType.None) && tolerance != null)
					|| certificate.SelectedToleranceAnnex == ToleranceType.Verification
					|| certificate.SelectedToleranceAnnex == ToleranceType.Process;

				results.Add(new TestLoad
				{
					IsEuramet = true,
					IsAnnex = isAnnex,
					AssociatedTolerance = isAnnex ? certificate.SelectedToleranceAnnex : ToleranceType.None,
					Load = specs.Count > 0 ? specs[0] : testLoad,
					Min = min,
					Max = max,
					Tolerance = tolerance,
				});
			}
			return results;
		}

		#endregion
	}
}
