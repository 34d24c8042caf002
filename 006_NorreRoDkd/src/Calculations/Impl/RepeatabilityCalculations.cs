/*
 * Builds the default list of repeatability test loads for a certificate, and hands CMV and
 * standard deviation requests to injected weight-selection and general calculation services. An
 * as-left or resumed worksheet reuses the certificate's recorded tests. Otherwise the device
 * capacity sets an editable Euramet load window with min and max bounds. The selected tolerance
 * annex then decides which annex points are added and whether the Euramet reference can share a
 * point with one of them. Specification loads, when enabled, fill the editable points by position.
 */
using NorreRo.Dkd.Models;
using System.Collections.Generic;
using System.Linq;
using CmvResult = PRIRONOR.Certificates.Common.Models.CmvResult;
using CertUtils = PRIRONOR.Certificates.Common;

namespace NorreRo.Dkd.Calculations.Impl
{
    internal class RepeatabilityCalculations : IRepeatabilityCalculations
    {
        /// <summary>
        /// Both services are injected and only delegated to; this class holds no other state.
        /// </summary>
        private readonly PRIRONOR.Certificates.Common.Calculations.IWeightSelection _weightSelection;
        private readonly PRIRONOR.Certificates.Common.Calculations.IGeneralCalculations _generalCalculations;
        public RepeatabilityCalculations(PRIRONOR.Certificates.Common.Calculations.IWeightSelection weightSelection,
            PRIRONOR.Certificates.Common.Calculations.IGeneralCalculations generalCalculations)
        {
            this._weightSelection = weightSelection;
            this._generalCalculations = generalCalculations;
        }

        /// <summary>
        /// Selected weights, device unit and the UseCmv flag all come from the certificate, so the
        /// result follows its current weight selection.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.CmvResult GetCmv(NorreRo.Dkd.Models.IDkdCertificate certificate, double value)
        {
            return _weightSelection.GetCmv(certificate.SelectedWeights, value, certificate.Device.UnitOfMeasure, certificate.UseCmv);
        }

        public double GetStandardDeviation(IList<double> values)
        {
            return _generalCalculations.GetStandardDeviation(values);
        }

        private double GetMaxTestLoad(PRIRONOR.Certificates.Common.Models.ICertificateWeighingDevice device)
        {
            // Single-range devices use the capacity of range 0; multi-range devices use the finest
            // range's capacity as the upper bound.
            return device.NumberOfRanges == 1 ? device.GetMaxCapacity(0) : device.GetMaxCapacity(PRIRONOR.Certificates.Common.Models.RangeOption.FinestRange);
        }

        private double GetMinTestLoad(PRIRONOR.Certificates.Common.Models.ICertificateWeighingDevice device, double max)
        {
            // Example: a single range with max 200 gives a lower bound of 100; a multi-range
            // device with max 200 gives 140.
            return device.NumberOfRanges == 1 ? (max / 2) : (max * 0.7);
        }

        private double GetDefaultTestLoad(PRIRONOR.Certificates.Common.Models.ICertificateWeighingDevice device, double max)
        {
            var min = GetMinTestLoad(device, max);
            // The lower bound goes through CeilingToNearest with step 10 when max is at least 10,
            // otherwise with step 1.
            return max >= 10 ? CertUtils.Utils.Extensions.CeilingToNearest(min, 10) : CertUtils.Utils.Extensions.CeilingToNearest(min, 1);
        }

        public IList<TestLoad> GetDefaultTestLoads(IDkdCertificate certificate)
        {
            var testLoads = new List<TestLoad>();

            // As-left and resumed worksheets keep the recorded tests as locked loads instead of
            // recomputing them; tolerance stays null unless the test implements IHasTolerance.
            if (certificate.CurrentOption == PRIRONOR.Certificates.Common.Models.Options.AsLeft || certificate.IsResumedWorksheet)
            {
                foreach (var point in certificate.Repeatability.Tests)
                {
                    var tolerance = (point is IHasTolerance) ? ((IHasTolerance)point).Tolerance.ActualValue : (double?)null;

                    testLoads.Add(new TestLoad()
                    {
                        IsEuramet = point.IsEuramet,
                        IsAnnex = point.IsAnnex,
                        AssociatedTolerance = point.IsAnnex ? certificate.SelectedToleranceAnnex : ToleranceType.Manufacturer,
                        Load = point.TestLoad,
                        IsLocked = true,
                        Tolerance = tolerance
                    });
                }

                return testLoads;
            }

            var max = GetMaxTestLoad(certificate.Device);
            var min = GetMinTestLoad(certificate.Device, max);
            var defaultLoad = GetDefaultTestLoad(certificate.Device, max);

            // Specification loads replace computed defaults by index, and every use checks the
            // count first, so a short or empty list falls back to computed loads.
            IList<double> loads = new List<double>();

            if (certificate.Specification.ShouldUse)
            {
                loads = certificate.Specification.RepeatabilitySpecs.Select(x => x.TestLoad).ToList();
            }

            if (certificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
            {
                var load = (double)certificate.Device.RepeatabilitySettings.ReferenceWeight;
                var tol = (double)certificate.Device.RepeatabilitySettings.Tolerance;

                // A reference weight outside min..max cannot be the Euramet point, so an editable
                // Euramet point bounded by min and max is added ahead of a separate locked annex
                // point; otherwise one locked point serves both roles.
                if (load < min || load > max)
                {
                    testLoads.Add(new TestLoad()
                    {
                        IsEuramet = true,
                        Load = loads.Count > 0 ? loads[0] : defaultLoad,
                        Min = min,
                        Max = max
                    });
                    testLoads.Add(new TestLoad()
                    {
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Manufacturer,
                        Load = load,
                        IsLocked = true,
                        Tolerance = tol
                    });
                }
                else
                {
                    testLoads.Add(new TestLoad()
                    {
                        IsEuramet = true,
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Manufacturer,
                        Load = load,
                        IsLocked = true,
                        Tolerance = tol
                    });
                }
            }
            else if (certificate.SelectedToleranceAnnex == ToleranceType.Verification)
            {
                //reference is half on first range
                var span = certificate.Device.GetMaxCapacity(0);
                // Example: span 200 gives ref1 from CeilingToNearest(100, 1), a window of ±10%
                // around it (90 to 110 before rounding), and a full-span point whose window runs
                // from 180 to 200.
                var ref1 = CertUtils.Utils.Extensions.CeilingToNearest(span / 2, 1);
                var load1 = ref1 - (ref1 * 0.1);
                var load2 = ref1 + (ref1 * 0.1);
                var load3 = span - (span * 0.1);
                var load4 = span;

                // When the half-span reference lies outside the Euramet window it gets its own
                // annex point, and specification loads shift by one index because index 0 goes to
                // the separate Euramet point.
                if (ref1 < min || ref1 > max)
                {
                    testLoads.Add(new TestLoad()
                    {
                        IsEuramet = true,
                        Load = loads.Count > 0 ? loads[0] : defaultLoad,
                        Min = min,
                        Max = max
                    });
                    load1 = CertUtils.Utils.Extensions.RoundToNearest(load1, 1);
                    load2 = CertUtils.Utils.Extensions.RoundToNearest(load2, 1);
                    testLoads.Add(new TestLoad()
                    {
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Verification,
                        Load = loads.Count > 1 ? loads[1] : ref1,
                        Min = load1,
                        Max = load2
                    });
                    load1 = CertUtils.Utils.Extensions.RoundToNearest(load3, 1);
                    load2 = load4;
                    testLoads.Add(new TestLoad()
                    {
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Verification,
                        Load = loads.Count > 2 ? loads[2] : load4,
                        Min = load1,
                        Max = load2
                    });
                }
                else
                {
                    // Here the half-span point doubles as the Euramet reference, so it takes
                    // specification load 0 and the full-span point takes load 1.
                    load1 = CertUtils.Utils.Extensions.RoundToNearest(load1, 1);
                    load2 = CertUtils.Utils.Extensions.RoundToNearest(load2, 1);
                    testLoads.Add(new TestLoad()
                    {
                        IsEuramet = true,
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Verification,
                        Load = loads.Count > 0 ? loads[0] : ref1,
                        Min = load1,
                        Max = load2
                    });
                    load1 = CertUtils.Utils.Extensions.RoundToNearest(load3, 1);
                    load2 = load4;
                    testLoads.Add(new TestLoad()
                    {
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Verification,
                        Load = loads.Count > 1 ? loads[1] : load4,
                        Min = load1,
                        Max = load2
                    });
                }
            }
            else if (certificate.SelectedToleranceAnnex == ToleranceType.Customer)
            {
                var customerPoints = certificate.CustomerTolerances.RepeatabilityPoints;
                var userDefinedAdded = false;
                // Points are walked in ascending load order and only the first one inside min..max
                // is flagged as the Euramet reference, since userDefinedAdded blocks later
                // matches. Example: with min 100, max 200 and points 50, 120, 180, only 120 is
                // flagged.
                foreach (var point in customerPoints.OrderBy(x => x.TestLoad))
                {
                    var isRef = point.TestLoad >= min && point.TestLoad <= max && !userDefinedAdded;
                    testLoads.Add(new TestLoad()
                    {
                        IsEuramet = isRef,
                        IsAnnex = true,
                        AssociatedTolerance = ToleranceType.Customer,
                        Load = point.TestLoad,
                        Tolerance = point.Tolerance,
                        IsLocked = true
                    });

                    if (isRef)
                    {
                        userDefinedAdded = true;
                    }
                }

                // If no customer point falls inside the window, an editable Euramet point is
                // inserted at index 0 so the reference still comes first.
                if (!userDefinedAdded)
                {
                    testLoads.Insert(0, new TestLoad()
                    {
                        IsEuramet = true,
                        Load = loads.Count > 0 ? loads[0] : defaultLoad,
                        Min = min,
                        Max = max
                    });
                }
            }
            else
            {
                // Process and any other annex get a single editable Euramet point; it is marked as
                // an annex point only for Process, and otherwise carries the manufacturer
                // tolerance.
                testLoads.Add(new TestLoad()
                {
                    IsEuramet = true,
                    Load = loads.Count > 0 ? loads[0] : defaultLoad,
                    Min = min,
                    Max = max,
                    IsAnnex = certificate.SelectedToleranceAnnex == ToleranceType.Process,
                    AssociatedTolerance = certificate.SelectedToleranceAnnex == ToleranceType.Process ? ToleranceType.Process : ToleranceType.Manufacturer
                });
            }

            return testLoads.Distinct().ToList();
        }
    }
}
