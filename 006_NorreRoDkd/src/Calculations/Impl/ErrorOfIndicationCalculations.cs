/*
 * Builds the default list of error-of-indication test loads for a DKD certificate, either copied
 * from existing readings or generated from scratch. When generating, it first adds annex loads for
 * the selected tolerance annex (verification, customer or manufacturer), then places evenly spaced
 * Euramet points across maximum capacity, reusing annex loads that fall inside each point's
 * window. Additional points are merged in, the list is sorted and deduplicated, and verification
 * annex loads are mirrored into a descending series. Specification test points then overwrite
 * unlocked entries by position. Unit conversion, weight selection, verification points and
 * best-load search are delegated to the injected services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Processes;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.Calculations.Impl
{
    internal class ErrorOfIndicationCalculations : IErrorOfIndicationCalculations
    {
        /// <summary>
        /// Injected services; unit conversion is used whenever a load must be compared in grams or
        /// passed to weight selection.
        /// </summary>
        private readonly IWeightUnitConversion _conversion;
        private readonly IWeightSelection _weightSelection;
        private readonly IVerificationTolerancesProcess _verificationTolerances;
        private readonly IGeneralCalculations _generalCalculations;

        public ErrorOfIndicationCalculations(IWeightUnitConversion conversion, IWeightSelection weightSelection, IVerificationTolerancesProcess verificationTolerances, IGeneralCalculations generalCalculations)
        {
            _conversion = conversion;
            _weightSelection = weightSelection;
            _verificationTolerances = verificationTolerances;
            _generalCalculations = generalCalculations;
        }

        /// <summary>
        /// Delegates to weight selection using the certificate's selected weights, device unit and
        /// CMV setting.
        /// </summary>
        public CmvResult GetCmv(IDkdCertificate certificate, double value)
        {
            return _weightSelection.GetCmv(certificate.SelectedWeights, value, certificate.Device.UnitOfMeasure, certificate.UseCmv);
        }

        /// <summary>
        /// Verification loads in order: zero, a class-dependent small load, the points from the
        /// verification tolerances process, then maximum capacity. An unrecognised device class
        /// adds no small load. For example, a class III device with readability 0.5 gets a small
        /// load of 20 × 0.5 = 10.
        /// </summary>
        private IEnumerable<TestLoad> GetVerificationLoads(IDkdCertificate certificate)
        {
            var result = new List<TestLoad>();

            // First point is always included
            result.Add(new TestLoad {IsAnnex = true, AssociatedTolerance = ToleranceType.Verification, Load = 0.0, IsLocked = true});

            double point;
            var readability = certificate.Device.GetReadability(RangeOption.None, true);
            switch (certificate.Device.Class)
            {
                case "I":
                    point = 100.0 * readability;
                    GetVerificationLoad(certificate, point, result);
                    break;
                case "II":
                    // For class II the multiplier depends on whether the readability is at least
                    // 0.1 g.
                    if (_conversion.Convert(readability, certificate.Device.UnitOfMeasure, WeightUnit.g) >= 0.1)
                    {
                        point = 50.0 * readability;
                    }
                    else
                    {
                        point = 20.0 * readability;
                    }
                    GetVerificationLoad(certificate, point, result);
                    break;
                case "III":
                    point = 20.0 * readability;
                    GetVerificationLoad(certificate, point, result);
                    break;
                case "IIII":
                    point = 10.0 * readability;
                    GetVerificationLoad(certificate, point, result);
                    break;
            }

            var points = _verificationTolerances.GetVerificationPoints(certificate);
            foreach (var p in points)
            {
                GetVerificationLoad(certificate, p, result);
            }

            GetVerificationLoad(certificate, certificate.Device.GetMaxCapacity(), result);
            return result;
        }

        /// <summary>
        /// Adds a locked verification annex load, raising anything under 1 gram to 1 gram in the
        /// device unit. The load is skipped if it exceeds maximum capacity or almost equals a load
        /// already in the list, so repeated points collapse to one entry.
        /// </summary>
        private void GetVerificationLoad(IDkdCertificate certificate, double load, List<TestLoad> result)
        {
            if (_conversion.Convert(load, certificate.Device.UnitOfMeasure, WeightUnit.Gram) < 1.0)
            {
                load = _conversion.Convert(1.0, WeightUnit.Gram, certificate.Device.UnitOfMeasure);
            }

            if (load <= certificate.Device.GetMaxCapacity() && !result.Any(x => x.Load.AlmostEqual(load)))
            {
                result.Add(new TestLoad { IsAnnex = true, AssociatedTolerance = ToleranceType.Verification, Load = load, IsLocked = true });
            }
        }

        public IList<TestLoad> GetDefaultTestLoads(IDkdCertificate certificate)
        {
            var result = new List<TestLoad>();

            // As-left and resumed worksheets rebuild the list from the recorded readings and
            // return early, so none of the generation below runs.
            if (certificate.CurrentOption == Options.AsLeft || certificate.IsResumedWorksheet)
            {
                foreach (var test in certificate.ErrorOfIndication.Tests)
                {
                    foreach (var reading in test.Readings)
                    {
                        // Stays null when the reading does not implement IHasTolerance.
                        var tolerance = (reading as IHasTolerance)?.Tolerance.ActualValue;

                        var item = new TestLoad();
                        // Manufacturer readings become ManufacturerEoiTestLoad so that their
                        // linearity and sensitivity flags are kept.
                        if (reading is ManufacturerErrorOfIndicationReading)
                        {
                            var temporary = reading as ManufacturerErrorOfIndicationReading;
                            item = new ManufacturerEoiTestLoad { IsLinearity = temporary.IsLinearity, IsSensitivity = temporary.IsSensitivity };
                        }

                        item.IsEuramet = reading.IsEuramet;
                        item.IsAnnex = reading.IsAnnex;
                        // Annex readings are tied to the certificate's currently selected annex,
                        // not to a value stored on the reading.
                        item.AssociatedTolerance = reading.IsAnnex ? certificate.SelectedToleranceAnnex : ToleranceType.None;
                        item.Tare = reading.Tare;
                        item.Load = reading.TestLoad;
                        item.IsLocked = true;
                        item.Tolerance = tolerance;
                        result.Add(item);
                    }
                }
                return result;
            }

            // Tare and load pairs flattened across all specs in order; they are applied by
            // position at the end.
            var specValues = new List<Tuple<double?, double?>>();

            if (certificate.Specification.ShouldUse)
            {
                specValues = certificate.Specification.ErrorOfIndicationSpecs.SelectMany(x => x.ErrorOfIndicationTestPoints).Select(x => new Tuple<double?, double?>(x.Tare, x.TestLoad)).ToList();
            }
            var maxCap = certificate.Device.GetMaxCapacity();

            if (certificate.SelectedToleranceAnnex == ToleranceType.Verification)
            {
                result.AddRange(GetVerificationLoads(certificate));
            }
            else if (certificate.SelectedToleranceAnnex == ToleranceType.Customer)
            {
                var points = certificate.CustomerTolerances.ErrorOfIndicationPoints.OrderBy(x => x.TestLoad);
                foreach (var p in points)
                {
                    result.Add(new TestLoad { IsAnnex = true, AssociatedTolerance = ToleranceType.Customer, Tare = p.Tare, IsLocked = true, Tolerance = p.Tolerance, Load = p.TestLoad });
                }
            }
            else if (certificate.SelectedToleranceAnnex == ToleranceType.Manufacturer)
            {
                var reference = certificate.Device.LinearitySettings.ReferenceWeight;
                var maxCapManufacturer = certificate.Device.LinearitySettings.MaxCap;
                var tol = certificate.Device.LinearitySettings.Tolerance;
                // Number of reference steps below manufacturer capacity, plus one when capacity is
                // not an exact multiple. For example, capacity 1000 with reference 300 gives 3,
                // raised to 4.
                var times = (int) ((double)maxCapManufacturer / (double)reference);

                var intmultiple = ((double)maxCapManufacturer % (double)reference).AlmostEqual(0);
                var isAbsolute = certificate.Device.LinearitySettings.Absolute;

                if (!intmultiple){times++;}

                // Relative linearity places the reference weight on increasing tares while (i+1) ×
                // reference stays within capacity. With 1000 and 300 this gives tares 0, 300 and
                // 600; i = 3 is skipped because 1200 exceeds 1000. A sensitivity load at full
                // capacity follows.
                if (!isAbsolute)
                {
                    for (var i = 0; i < times; i++)
                    {
                        if (((i + 1) * (double)reference).LessThanOrAlmostEqual((double)maxCapManufacturer))
                        {
                            result.Add(new ManufacturerEoiTestLoad { IsAnnex = true, AssociatedTolerance = ToleranceType.Manufacturer, Tare = (double)reference * i, IsLocked = true, Tolerance = tol, IsLinearity = true, Load = reference });
                        }
                    }
                    result.Add(new ManufacturerEoiTestLoad { IsAnnex = true, AssociatedTolerance = ToleranceType.Manufacturer, IsLocked = true, Tolerance = tol, IsLinearity=false, IsSensitivity = true, Load = maxCapManufacturer });
                }
                else
                {
                    // Absolute linearity uses loads 0, reference, 2 × reference and so on up to
                    // (times − 1) × reference. The final capacity load counts as linearity only
                    // when capacity is an exact multiple. For example, 900 with 300 gives 0, 300
                    // and 600, then 900 with linearity set.
                    for (var i = 0; i < times; i++)
                    {
                        result.Add(new ManufacturerEoiTestLoad { IsAnnex = true, AssociatedTolerance = ToleranceType.Manufacturer, IsLocked = true, Tolerance = tol, IsLinearity = true , Load = (double)reference * i });
                    }
                    result.Add(new ManufacturerEoiTestLoad { IsAnnex = true, AssociatedTolerance = ToleranceType.Manufacturer, IsLocked = true, Tolerance = tol, IsLinearity = intmultiple, IsSensitivity = true, Load = maxCapManufacturer });
                }
            }

            // Euramet points split maximum capacity into equal intervals, giving one more point
            // than the count because zero is included.
            var points2 = certificate.NumberOfErrorOfIndicationPoints;
            var interval = maxCap / points2;
            for (var index = 0; index <= points2; index++)
            {
                var work = index * interval;
                var readability = certificate.Device.GetReadability(work);
                // Each point gets a window from just above the previous midpoint up to its own
                // midpoint, both aligned to readability. For example, capacity 1000, 5 points and
                // readability 1 give index 2 a work load of 400, min 301 and max 500. Index 0 is
                // fixed at exactly zero.
                var min = index == 0 ? 0 : (work - interval / 2.0).CeilingToNearest(readability) + readability;
                var max = index == 0 ? 0 : (work + interval / 2.0).CeilingToNearest(readability);

                if (max > maxCap){max = maxCap;}
                // The best load inside the window comes from the brute-force search and is then
                // rounded to readability.
                work = _generalCalculations.GetBestPossibleLoadBrute(min, max, true);
                work = work.RoundToNearest(readability);

                // Untared loads already in the window, such as annex points, are reused instead of
                // adding a new Euramet load.
                var found = result.Where(x => x.Tare.GetValueOrDefault().AlmostEqual(0) && x.Load.GreaterThanOrAlmostEqual(min) && x.Load.LessThanOrAlmostEqual(max)).ToList();
                TestLoad selected = null;
                // With several candidates and weights available, the one needing the fewest
                // weights wins, ties going to the smaller load. Loads are converted to grams
                // before weight selection.
                if (found.Count > 1 && (certificate.SelectedWeights != null) && (certificate.SelectedWeights.Count > 0))
                {
                    var leastWeights = int.MaxValue;
                    var leastLoad = double.MaxValue;
                    foreach (var f in found)
                    {
                        var schainLoad = _conversion.Convert(f.Load.GetValueOrDefault(), certificate.Device.UnitOfMeasure, WeightUnit.g);
                        var bestSchain = this._weightSelection.SelectAppropriateWeights(certificate.SelectedWeights, schainLoad, certificate.UseCmv);

                        if (bestSchain.Count < leastWeights ||(bestSchain.Count == leastWeights && f.Load < leastLoad))
                        {
                            selected = f;
                            leastWeights = bestSchain.Count;
                            leastLoad = f.Load.GetValueOrDefault();
                        }
                    }
                }
                else
                {
                    selected = found.FirstOrDefault();
                }

                if (selected != null)
                {
                    selected.IsEuramet = true;
                }
                else
                {
                    // Only the zero point is locked, so other generated points can later be
                    // replaced by specification values. They count as annex loads only under the
                    // process tolerance.
                    result.Add(new TestLoad
                    {
                        IsLocked = index == 0,
                        Load = work,
                        Min = min,
                        Max = max,
                        IsEuramet = true,
                        IsAnnex = certificate.SelectedToleranceAnnex == ToleranceType.Process,
                        AssociatedTolerance = certificate.SelectedToleranceAnnex == ToleranceType.Process ? ToleranceType.Process : ToleranceType.None
                    });
                }
            }

            // An untared additional point moves every Euramet load whose window contains it, or
            // whose load almost equals it, onto that load and locks it. A plain locked copy of the
            // point is always added as well.
            foreach (var point in certificate.AdditionalPoints)
            {
                var tmps = result.Where(x => ((double)(point.Tare ?? 0.0)).AlmostEqual(0) && x.IsEuramet
                    && (x.Min != null && (double?)point.Load > x.Min && x.Max != null && (double?)point.Load <= x.Max || ((double?)point.Load).AlmostEqual(x.Load))).ToList();
                if (tmps.Count > 0)
                {
                    foreach (var t in tmps)
                    {
                        t.IsLocked = true;
                        t.Load = point.Load;
                    }
                }

                result.Add(new TestLoad { IsLocked = true, Tare = point.Tare, Load = point.Load ?? 0.0 });
            }

            // Sorts by tare when one is set, otherwise by load, then by load. It then keeps the
            // first entry for each exact load and tare pair, so a moved Euramet load is kept over
            // the additional point's copy when both values match exactly.
            result = result.OrderBy(x => x.Tare ?? x.Load).ThenBy(x => x.Load).GroupBy(x => new { x.Load, x.Tare }).Select(x => x.First()).ToList();

            // For verification, annex entries are appended in reverse, skipping the last (highest)
            // entry, to form the decreasing series. For example, loads 0, 10, 500 and 1000 append
            // 500, 10 and 0 with IsEuramet cleared.
            if (certificate.SelectedToleranceAnnex == ToleranceType.Verification)
            {
                var copy = result.ToList();
                for (var index = copy.Count -2; index >= 0; index--)
                {
                    var original = copy[index];
                    if (original.IsAnnex)
                    {
                        result.Add(new TestLoad
                        {
                            IsLocked = original.IsLocked,
                            IsEuramet = false,
                            IsAnnex = true,
                            Load = original.Load,
                            Tare = original.Tare,
                            Min = original.Min,
                            Max = original.Max,
                            Tolerance = original.Tolerance,
                            AssociatedTolerance = ToleranceType.Verification
                        });
                    }
                }
            }
            // Specification values apply only when there are at least as many as result entries.
            // Each unlocked entry then takes the tare and load at its own index, with a missing
            // load becoming 0.
            if (specValues.Count >= result.Count)
            {
                for (var index = 0; index < specValues.Count && index < result.Count; index++)
                {
                    if (!result[index].IsLocked)
                    {
                        result[index].Tare = specValues[index].Item1;
                        result[index].Load = specValues[index].Item2.GetValueOrDefault();
                    }
                }
            }
            // Returns a new list rather than the working list.
            return result.ToList();
        }
    }
}
