/*
 * Builds the ordered set of weighing points for the increasing/decreasing error-of-indication
 * chart of one device range. MakePoints validates the arguments, then lazily generates the base
 * mandatory points from the device class, verification, readability and range capacities. It
 * passes those points to two injected rule providers for extra points and to a substitution
 * provider. The rule-defined points replace matching base points, and the deduplication rule
 * reconciles the result with the substitution points. Sort then orders everything by increasing
 * weight and renumbers positions from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.Services.Implementations.ErrorOfIndication
{
    /// <summary>
    /// Provides a list of point's masses to point's items to be set on the
    /// Error of Indication's chart. These points include mandatory corner ones,
    /// additional ones enhancing accuracy of the error calculation and substitution ones.
    /// </summary>
    internal class IncreasingDecreasingPointsProvider: IIncreasingDecreasingPointsProvider
    {
        /// <summary>
        /// Format templates for exception messages; their placeholders are filled with
        /// string.Format at the throw sites in MakePoints and CalculateClassCoefficient.
        /// </summary>
        private const string _minWeightException = "Method was called with {0} as minWeight. Minimum weight must be greater than or equal to zero.";
        private const string _supportedDeviceClassException = "Unsupported deviceClass: {0}";
        private const string _rangeIndexException = "Method was called with {0} as rangeIndex." +
                                                                         "Index must be greater than or equal to zero and cannot be greater than or equal than number of device's ranges {1}.";

        /// <summary>
        /// Floor for the minimum-weight point, in milligrams; GenerateMinWeightPoint converts it to
        /// the device unit before use.
        /// </summary>
        private const double _minMinWeightValueMg = 100;

        /// <summary>
        /// The three point providers all receive the base mandatory points plus args and return
        /// further pairs; none of them is called before GenerateMandatoryPoints has been set up as
        /// the source sequence.
        /// </summary>
        private readonly IPointsDependentPointsProvider _extra1KgPointsProvider;
        private readonly IPointsDependentPointsProvider _substitutionPointsProvider;
        private readonly IPointsDependentPointsProvider _capacity80PercentsPointProvider;
        /// <summary>
        /// Applied in MakePoints to the combined mandatory points against the substitution points,
        /// before the substitution points are appended.
        /// </summary>
        private readonly IPointsDependentDeduplicationRule _substitutionPointsDeduplicationRule;

        /// <summary>
        /// Constructs the provider with the injected dependencies.
        /// </summary>
        /// <param name="extra1kgPointsProvider">Additional mandatory points responsible for generating points for the class 1kg weights. Must be non-null.</param>
        /// <param name="substitutionPointsProvider">Points responsible for substitution (replacements) of e.g. not increasing weights. Must be non-null.</param>
        /// <param name="capacity80PercentsPointProvider">Additional mandatory points responsible for generating points for 80% Ranges Capacity. Must be non-null.</param>
        /// <param name="substitutionPointsDeduplicationRule">Rule responsible for deduplicating substitution points (used e.g. when known point already exists). Must be non-null.</param>
        public IncreasingDecreasingPointsProvider(IPointsDependentPointsProvider extra1kgPointsProvider, IPointsDependentPointsProvider substitutionPointsProvider,
            IPointsDependentPointsProvider capacity80PercentsPointProvider, IPointsDependentDeduplicationRule substitutionPointsDeduplicationRule)
        {
            // All four dependencies are checked eagerly, so a misconfigured container fails at
            // construction rather than on the first MakePoints call.
            _extra1KgPointsProvider = extra1kgPointsProvider ?? throw new ArgumentNullException(nameof(extra1kgPointsProvider));
            _substitutionPointsProvider = substitutionPointsProvider ?? throw new ArgumentNullException(nameof(substitutionPointsProvider));
            _capacity80PercentsPointProvider = capacity80PercentsPointProvider ?? throw new ArgumentNullException(nameof(capacity80PercentsPointProvider));
            _substitutionPointsDeduplicationRule = substitutionPointsDeduplicationRule ??
                                                  throw new ArgumentNullException(nameof(substitutionPointsDeduplicationRule));
        }

        /// <summary>
        /// Gets a set of points to be set on the Error of Indication's chart. These points include mandatory corner ones,
        /// additional ones enhancing accuracy of the error calculation and substitution ones.
        /// </summary>
        /// <param name="args">Process parameters. Must be non-null, Certificate's device must be non-null, rangeIndex must be non-negative and less than number of device's ranges and minWeight must be non-negative.</param>
        /// <returns>Non-null list of points ordered by main point's weight in ascending order.</returns>
        /// <exception cref="NotImplementedException">Thrown when device has unsupported class.</exception>
        public IEnumerable<PointDtoPair> MakePoints(IIncreasingDecreasingPointsArgs args)
        {
            // Checks run in dependency order (args, Certificate, Device, range, MinWeight), so
            // each later check can dereference what the earlier one proved non-null.
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            if (args.Certificate == null)
            {
                throw new ArgumentNullException(nameof(args.Certificate));
            }

            if (args.Certificate.Device == null)
            {
                throw new ArgumentNullException(nameof(args.Certificate.Device));
            }

            // RangePosition is later used directly as an index into device.Ranges, so a value of
            // Ranges.Count or more must be rejected here; with 3 ranges, only 0, 1 and 2 pass.
            if (args.RangePosition < 0 || args.RangePosition >= args.Certificate.Device.Ranges.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(args.RangePosition),
                    string.Format(_rangeIndexException, args.RangePosition, args.Certificate.Device.Ranges.Count));
            }

            // Zero is accepted; GenerateMinWeightPoint then replaces it with the 100 mg floor
            // whenever the range capacity reaches 100 mg.
            if (args.MinWeight < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(args.MinWeight),
                    string.Format(_minWeightException, args.MinWeight));
            }

            // GenerateMandatoryPoints is an iterator, so no point is built here; every later
            // consumer that enumerates mandatoryPoints runs the generator again from the start.
            IEnumerable<PointDtoPair> mandatoryPoints = GenerateMandatoryPoints(args);
            IEnumerable<PointDtoPair> additionalMandatoryPoints = GenerateRuleDefinedMandatoryPoints(mandatoryPoints, args);
            // Substitution points are derived from the base mandatory points only, not from the
            // rule-defined extras produced on the previous line.
            IEnumerable<PointDtoPair> substitutionPoints = GenerateSubstitutionPoints(mandatoryPoints, args);

            // A rule-defined point that matches a base point under PointDtoPairSamePair wins over
            // it, so the same weight does not appear twice.
            IEnumerable<PointDtoPair> combinedMandatoryPoints = Combine(mandatoryPoints, additionalMandatoryPoints);

            // The deduplication rule sees the substitution points before they are concatenated,
            // letting it drop mandatory points that a substitution point already covers.
            combinedMandatoryPoints = _substitutionPointsDeduplicationRule
                .Deduplicate(combinedMandatoryPoints, substitutionPoints, args)
                .Concat(substitutionPoints);

            // Positions assigned during generation are discarded here; Sort renumbers them from 1
            // in weight order.
            return Sort(combinedMandatoryPoints);
        }

        /// <summary>
        /// Thin wrapper that passes the base points and args unchanged to the injected substitution
        /// provider.
        /// </summary>
        private IEnumerable<PointDtoPair> GenerateSubstitutionPoints(IEnumerable<PointDtoPair> mandatoryPoints, IIncreasingDecreasingPointsArgs args)
        {
            return _substitutionPointsProvider.GeneratePoints(mandatoryPoints, args);
        }

        /// <summary>
        /// Gets Range's max capacity value for the specified Device and required Range's index.
        /// </summary>
        /// <param name="device">Source Device, must be a valid Device. Must be non-null. Must be a valid Device.</param>
        /// <param name="rangeIndex">Index of Range, must be non-negative and less than number of device's ranges.</param>
        /// <returns>Range's max capacity value in display's unit of measure.</returns>
        internal static double GetMaxCapacity(FLVDevice device, int rangeIndex)
        {
            // No bounds check here; callers either validated the index in MakePoints or loop over
            // valid indices.
            return (double)device.Ranges[rangeIndex].MaxCapacity;
        }

        /// <summary>
        /// Gets device's readability value ((readability is a resolution set by parameters of the Device/Range)).
        /// </summary>
        /// <param name="device">Certificate's Device, Must be non-null. Must be a valid Device.</param>
        /// <param name="rangeIndex">Index of device's Range must be a non-negative number less than ranges number.</param>
        /// <param name="weight">The weight must be a non-negative number. If readability weight is not in range[0, rangeIndex) the method is not verified.</param>
        /// <returns>Device's weight value of readability ((readability is a resolution set by parameters of the Device/Range)) describing mapping of mass in display's unit of measure for specified rangeIndex and weight. If Range options is not used the first Range is used.</returns>
        internal static double GetReadability(FLVDevice device, int rangeIndex, double? weight = null)
        {
            // Without a weight, the range's own readability is read; with a weight, the lookup is
            // delegated to the device, which selects the value for that load.
            return weight == null ? device.Ranges[rangeIndex].Readability.ActualValue : device.GetReadability(weight.Value);
        }

        /// <summary>
        /// Gets device's verification value.
        /// </summary>
        /// <param name="device">Certificate's Device, must be non-null. Must be a valid Device.</param>
        /// <param name="rangeIndex">Index of device's Range must be a non-negative number less than ranges number.</param>
        /// <param name="weight">The weight must be a non-negative number. If verification weight is not in range[0, rangeIndex) the method is not verified.</param>
        /// <returns>Device's weight value of verification describing mapping of mass in display's unit of measure for specified rangeIndex and weight. If Range options is not used the first Range is used.</returns>
        internal static double GetVerification(FLVDevice device, int rangeIndex, double? weight = null)
        {
            // Same selection pattern as GetReadability: with no weight the value comes from the
            // indexed range, otherwise the device chooses by weight.
            return weight == null ? device.Ranges[rangeIndex].Verification.ActualValue : device.GetVerification(weight.Value);
        }

        /// <summary>
        /// Rounds weight value by casting division scale of readability.
        /// </summary>
        /// <param name="weight">The weight must be a non-negative number.</param>
        /// <param name="readability">Device's weight value of readability ((readability is a resolution set by the parameters of the Device/Range) describing mapping of mass in display's unit of measure. If Range options is not used the first Range is used).</param>
        /// <returns>Rounded verification weight.</returns>
        private double Round(double weight, double readability)
        {
            // Every generated weight except the zero-load point passes through this helper with
            // the readability of the range it belongs to, so changing it shifts all chart weights.
            return weight.RoundToNearest(readability);
        }

        /// <summary>
        /// Calculates Class' coefficient.
        /// </summary>
        /// <param name="deviceClass">Device's class Enum.Class.I, Enum.Class.II, Enum.Class.III or Enum.Class.IIII</param>
        /// <returns>Class' coefficient value.</returns>
        /// <exception cref="NotImplementedException">Thrown when device's class is not supported.</exception>
        internal uint CalculateClassCoefficient(string deviceClass)
        {
            // The coefficient multiplies the verification value to form the 5× and 20× load
            // thresholds; for class "III" with verification 0.1 these are 5·100·0.1 = 50 and
            // 20·100·0.1 = 200.
            uint classCoefficient;

            // Matching is exact and case-sensitive on the string class, so any other spelling,
            // null included, reaches the default branch and throws.
            switch (deviceClass)
            {
                case "I":
                    classCoefficient = 10000;
                    break;

                case "II":
                    classCoefficient = 1000;
                    break;

                case "III":
                    classCoefficient = 100;
                    break;

                case "IIII":
                    classCoefficient = 10;
                    break;

                default:
                    throw new NotImplementedException(string.Format(_supportedDeviceClassException, deviceClass));
            }

            return classCoefficient;
        }

        /// <summary>
        /// Yields the base points in generation order: zero-load, minimum weight, two intermediate
        /// loads, then capacity points. Multi-interval devices get an intermediate load and a
        /// capacity point for every further range.
        /// </summary>
        private IEnumerable<PointDtoPair> GenerateMandatoryPoints(IIncreasingDecreasingPointsArgs args)
        {
            FLVDevice device = args.Certificate.Device;
            int rangePosition = args.RangePosition;
            // 准确度的级别值
            uint classCoefficient = CalculateClassCoefficient(device.Class);
            // For a multi-interval device these device-wide minimum values are used only for
            // rounding the minimum-weight point; its branch below reads range 0 and then each
            // later range directly.
            double verification = device.InstrumentType == RangeType.MultiInterval ? device.GetVerification(RangeOption.Minimum) : GetVerification(device, rangePosition);
            double readability = device.InstrumentType == RangeType.MultiInterval ? device.GetReadability(RangeOption.Minimum) : GetReadability(device, rangePosition);
            double maxCap = GetMaxCapacity(device, rangePosition);
            // Each pair sets its increasing point to position and its decreasing point to
            // position++; C# evaluates initializers left to right, so both share one number before
            // the counter advances. The first pair is the locked zero-load point built from the
            // Aoz values in args.
            int position = 1;
            double biggestMaxCapacity = device.GetBiggestFromMaxCapacity();

            #region 影响量误差

            // 偏移量误差
            yield return new PointDtoPair(new PointDto { Indication = args.AozIndication, Weight = args.AozWeightApplied, Delta = args.AozDelta, Position = position, Locked = true },
                new PointDto { Weight = args.AozWeightApplied, Position = position++, Locked = true });

            #endregion

            // The helper increments position through ref, keeping the counter in step for the
            // points after it.
            yield return GenerateMinWeightPoint(args, readability, ref position);

            // A non-multi-interval device only produces points for the requested range; a
            // multi-interval device produces points across all its ranges.
            if (device.InstrumentType != RangeType.MultiInterval)
            {
                // Capacity at or below the 5× threshold gets points at one and two thirds; for
                // example maxCap 30 with threshold 50 gives 10 and 20 before rounding.
                if (maxCap.LessThanOrAlmostEqual(5 * classCoefficient * verification))
                {
                    double weightAPPLOADJo1 = Round(maxCap / 3, readability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJo1, Position = position }, new PointDto { Weight = weightAPPLOADJo1, Position = position++ });

                    double weightAPPLOADJo2 = Round(maxCap / 3 * 2, readability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJo2, Position = position }, new PointDto { Weight = weightAPPLOADJo2, Position = position++ });
                }
                else if (maxCap.LessThanOrAlmostEqual(20 * classCoefficient * verification))
                {
                    // Between the 5× and 20× thresholds the points are the 5× threshold and half
                    // capacity; for example threshold 50 and maxCap 150 give 50 and 75.
                    double weightAPPLOADJo5 = 5 * classCoefficient * verification;
                    double weightAPPLOADJo6 = maxCap / 2;
                    // Keeps the half-capacity point from landing on the 5× point; with threshold
                    // 50 and maxCap 100, half is 50, so 75 is used instead.
                    weightAPPLOADJo6 = MostMaxValueMgIfEqual6ClassE(weightAPPLOADJo5, weightAPPLOADJo6, maxCap);

                    double weightAPPLOADJ5 = Round(weightAPPLOADJo5, readability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ5, Position = position }, new PointDto { Weight = weightAPPLOADJ5, Position = position++ });

                    double weightAPPLOADJ6 = Round(weightAPPLOADJo6, readability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ6, Position = position }, new PointDto { Weight = weightAPPLOADJ6, Position = position++ });
                }
                else
                {
                    // Above the 20× threshold both thresholds fit inside the range; with class
                    // "III", verification 0.1 and maxCap 500, the points are 50 and 200.
                    double weightAPPLOADJ19 = Round(5 * classCoefficient * verification, readability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ19, Position = position }, new PointDto { Weight = weightAPPLOADJ19, Position = position++ });

                    double weightAPPLOADJ20 = Round(20 * classCoefficient * verification, readability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ20, Position = position }, new PointDto { Weight = weightAPPLOADJ20, Position = position++ });
                }

                // 输出最大秤量点
                double weight = Round((rangePosition + 1 < device.Ranges.Count) ? maxCap - (5 * verification) : maxCap, readability);
                // The capacity point has no decreasing counterpart. When another range follows, it
                // sits five verification values below capacity: with maxCap 500 and verification
                // 0.1, that gives 499.5.
                yield return new PointDtoPair(new PointDto { Weight = weight, Position = position++ }, null);
            }
            else
            {
                // Range 0 values drive the first intermediate points; later ranges are handled in
                // the loop that follows.
                double minVerification = GetVerification(device, 0);
                double minReadability = GetReadability(device, 0);
                double minMaxCapacity = GetMaxCapacity(device, 0);

                // The same three-way threshold split as the single-range branch, applied to range
                // 0's capacity and verification.
                if (minMaxCapacity.LessThanOrAlmostEqual(5 * classCoefficient * minVerification))
                {
                    double weightAPPLOADJo1 = Round(minMaxCapacity / 3, minReadability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJo1, Position = position }, new PointDto { Weight = weightAPPLOADJo1, Position = position++ });

                    double weightAPPLOADJo2 = Round(minMaxCapacity / 3 * 2, minReadability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJo2, Position = position }, new PointDto { Weight = weightAPPLOADJo2, Position = position++ });
                }
                else if (minMaxCapacity.LessThanOrAlmostEqual(20 * classCoefficient * minVerification))
                {
                    double weightAPPLOADJo5 = 5 * classCoefficient * minVerification;
                    double weightAPPLOADJo6 = minMaxCapacity / 2;
                    weightAPPLOADJo6 = MostMaxValueMgIfEqual6ClassE(weightAPPLOADJo5, weightAPPLOADJo6, minMaxCapacity);

                    double weightAPPLOADJ5 = Round(weightAPPLOADJo5, minReadability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ5, Position = position }, new PointDto { Weight = weightAPPLOADJ5, Position = position++ });

                    double weightAPPLOADJ6 = Round(weightAPPLOADJo6, minReadability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ6, Position = position }, new PointDto { Weight = weightAPPLOADJ6, Position = position++ });
                }
                else
                {
                    double weightAPPLOADJ19 = Round(5 * classCoefficient * minVerification, minReadability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ19, Position = position }, new PointDto { Weight = weightAPPLOADJ19, Position = position++ });

                    double weightAPPLOADJ20 = Round(20 * classCoefficient * minVerification, minReadability);
                    yield return new PointDtoPair(new PointDto { Weight = weightAPPLOADJ20, Position = position }, new PointDto { Weight = weightAPPLOADJ20, Position = position++ });
                }

                // 输出最大秤量点
                bool minRangeIsBiggest = minMaxCapacity.AlmostEqual(biggestMaxCapacity);
                // Only the range holding the largest capacity gets a point exactly at capacity;
                // any smaller range is pulled back by five verification values so the point stays
                // inside that range.
                double weightMinRangeMaximumCapacity = minRangeIsBiggest ? Round(minMaxCapacity, minReadability) : Round(minMaxCapacity - (5 * minVerification), minReadability);

                // A point at the overall largest capacity has no decreasing partner; a pulled-back
                // point below a higher range gets both.
                if (minRangeIsBiggest)
                {
                    yield return new PointDtoPair(new PointDto { Weight = weightMinRangeMaximumCapacity, Position = position++ }, null);
                }
                else
                {
                    yield return new PointDtoPair(new PointDto { Weight = weightMinRangeMaximumCapacity, Position = position }, new PointDto { Weight = weightMinRangeMaximumCapacity, Position = position++ });
                }

                // 输出其他量程点
                for (int i = 1; i < device.Ranges.Count; i++)
                {
                    // The outer verification, readability and maxCap variables are reused for
                    // range i; the range below provides the lower bound through
                    // maximumCapacityPointD.
                    verification = GetVerification(device, i);
                    readability = GetReadability(device, i);
                    maxCap = GetMaxCapacity(device, i);
                    double maximumCapacityPointD = GetMaxCapacity(device, i - 1);

                    #region 输出测量值

                    // The 20× load for range i is used only if it falls strictly between the
                    // previous range's capacity and this range's capacity.
                    double maximumCapacityPointB = 20 * classCoefficient * verification;
                    // Otherwise the midpoint of the range is used: with a previous capacity of
                    // 100, maxCap 500 and 20× load 100, the point is (500 − 100)/2 + 100 = 300;
                    // with a 20× load of 400, the point is 400.
                    if (maximumCapacityPointB.LessThanOrAlmostEqual(maximumCapacityPointD) || maximumCapacityPointB.GreaterThanOrAlmostEqual(maxCap))
                    {
                        double weight = Round((maxCap - maximumCapacityPointD) / 2 + maximumCapacityPointD, readability);
                        yield return new PointDtoPair(new PointDto { Weight = weight, Position = position }, new PointDto { Weight = weight, Position = position++ });
                    }
                    else
                    {
                        double weight = Round(20 * classCoefficient * verification, readability);
                        yield return new PointDtoPair(new PointDto { Weight = weight, Position = position }, new PointDto { Weight = weight, Position = position++ });
                    }

                    #endregion

                    #region 输出最大称量点

                    // Same capacity-point rule as for range 0: exact capacity without a decreasing
                    // point for the biggest range, capacity minus five verification values with
                    // both points otherwise.
                    bool cmExpression = maxCap.AlmostEqual(biggestMaxCapacity);
                    double weightMaximumCapacity = cmExpression ? Round(maxCap, readability) : Round(maxCap - (5 * verification), readability);

                    if (cmExpression)
                    {
                        yield return new PointDtoPair(new PointDto { Weight = weightMaximumCapacity, Position = position++ }, null);
                    }
                    else
                    {
                        yield return new PointDtoPair(new PointDto { Weight = weightMaximumCapacity, Position = position }, new PointDto { Weight = weightMaximumCapacity, Position = position++ });
                    }

                    #endregion
                }
            }
        }


        /// <summary>
        /// 根据允许的最小示值确定最小重物坐标点
        /// </summary>
        private PointDtoPair GenerateMinWeightPoint(IIncreasingDecreasingPointsArgs args, double readability, ref int position)
        {
            // Converts the 100 mg floor into the device unit, and converts the range capacity and
            // the requested minimum into milligrams for comparison against that floor.
            double minValueOfWeighingMg = UnitConversionInstance.WeightConverter.Convert(_minMinWeightValueMg, PRIRONOR.Certificates.Common.Utils.WeightUnit.MilliGram, args.Certificate.Device.UnitOfMeasure);
            double maxValueOfWeighingMg = UnitConversionInstance.WeightConverter.Convert(args.Certificate.Device.GetMaxCapacity(args.RangePosition + 1), args.Certificate.Device.UnitOfMeasure, WeightUnit.MilliGram);
            double minMinWeightMg = UnitConversionInstance.WeightConverter.Convert(args.MinWeight, args.Certificate.Device.UnitOfMeasure, WeightUnit.MilliGram);

            // The requested MinWeight is kept when the capacity is under 100 mg or MinWeight is at
            // least 100 mg; otherwise the floor is used. For example, a 0.02 g request on a
            // large-capacity gram device becomes 0.1 g before rounding.
            double minWeight = Round((maxValueOfWeighingMg < _minMinWeightValueMg || minMinWeightMg.GreaterThanOrAlmostEqual(_minMinWeightValueMg)) ? args.MinWeight : minValueOfWeighingMg, readability);

            // As in the mandatory points, both halves share the current position and the ref
            // counter advances once.
            return new PointDtoPair(new PointDto { Weight = minWeight, Position = position}, new PointDto { Weight = minWeight, Position = position++ });
        }

        /// <summary>
        /// Materialised once so Intersect and Except see the same list rather than rerunning the
        /// mandatory-point iterator twice.
        /// </summary>
        private IEnumerable<PointDtoPair> Combine(IEnumerable<PointDtoPair> mandatoryPoints, IEnumerable<PointDtoPair> additionalMandatoryPoints)
        {
            List<PointDtoPair> mandatories = mandatoryPoints.ToList();

            // Intersect finds base pairs matching an additional pair under PointDtoPairSamePair;
            // Except then removes them using default equality, which also collapses duplicate base
            // pairs. All additional pairs are appended afterwards.
            return mandatories.Except(mandatories.Intersect(additionalMandatoryPoints, new PointDtoPairSamePair()))
                .Concat(additionalMandatoryPoints);
        }

        /// <summary>
        /// Prepares points defined by some strict, explicit rules - additional, temporary 1Kg for classes higher than 2 and temporary 80% Range capacity one for all classes of Certificate's device.
        /// </summary>
        /// <param name="mandatoryPoints">First mandatory points - these ones generate additional ones. Must be non-null.</param>
        /// <param name="args">Process parameters. Must be non-null.</param>
        /// <returns>Non-null list of additional points mandatory to be generated by rule.</returns>
        private IEnumerable<PointDtoPair> GenerateRuleDefinedMandatoryPoints(IEnumerable<PointDtoPair> mandatoryPoints, IIncreasingDecreasingPointsArgs args)
        {
            // The 1 kg pairs come first and the 80% capacity pairs second, but this order is lost
            // once Sort orders by weight.
            return _extra1KgPointsProvider.GeneratePoints(mandatoryPoints, args).Concat(_capacity80PercentsPointProvider.GeneratePoints(mandatoryPoints, args));
        }

        private IEnumerable<PointDtoPair> Sort(IEnumerable<PointDtoPair> points)
        {
            // Ordering uses only the increasing point's weight; OrderBy is stable, so pairs with
            // equal weights keep their incoming order.
            List<PointDtoPair> pointDtoPairs = points.OrderBy(p => p.IncreasingPoint.Weight).ToList();

            for (int i = 0; i < pointDtoPairs.Count; i++)
            {
                // The decreasing point is optional; capacity points generated without one stay
                // without one after renumbering.
                PointDto? decreasingPointDto = pointDtoPairs[i].DecreasingPoint;
                PointDto increasingPointDto = pointDtoPairs[i].IncreasingPoint;

                // Both halves get position i + 1, giving 1, 2, 3 in weight order. The increasing
                // point keeps its Indication, Delta and Locked values, while the decreasing point
                // keeps only weight and Locked and has Indication and Delta cleared.
                yield return new PointDtoPair(
                    new PointDto(increasingPointDto.Weight, i + 1, increasingPointDto.Indication, increasingPointDto.Delta, increasingPointDto.Locked),
                    decreasingPointDto == null ? (PointDto?)null : new PointDto(decreasingPointDto.Value.Weight, i + 1, null, null, decreasingPointDto.Value.Locked));
            }
        }

        /// <summary>
        /// Returns the half-capacity value unless it coincides with the 5× point; in that case it
        /// returns the midpoint between the 5× point and capacity.
        /// </summary>
        internal static double MostMaxValueMgIfEqual6ClassE(double value5ClassE, double valueMaxCapHalf, double maxCap)
        {
            // AlmostEqual is used instead of == because both values come from floating-point
            // arithmetic; 150/2 and 5·100·0.15 are treated as the same point even if their last
            // bits differ.
            if (valueMaxCapHalf.AlmostEqual(value5ClassE))
            {
                return ((maxCap - value5ClassE) / 2) + value5ClassE;
            }

            return valueMaxCapHalf;
        }
    }
}
