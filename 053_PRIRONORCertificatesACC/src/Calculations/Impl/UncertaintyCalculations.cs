/*
 * Computes the calibration uncertainty of a weighing instrument certificate, then the uncertainty
 * in use and a minimum sample weight derived from it. For each test point, indication components
 * u1–u4 and reference-mass components u5–u8 are combined into a standard uncertainty, either
 * directly or through the substitution formula. That value is expanded with a k factor from
 * effective degrees of freedom, replaced by the CMC value when it falls below it, rounded, and
 * written back onto the reading's AsFound or AsLeft point. The resulting (reference value,
 * indication, u) tuples feed the error approximation, the per-range global uncertainty and the
 * linear alpha/beta model. Intermediate values go into the shared CalculatedUncertanity.Instance
 * store, keyed by test point or range, option and load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Castle.Core.Logging;
using PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Calculations.CalculationStorage;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ACC.Calculations.Impl
{
    /// <summary>
    /// The logger field is marked NonSerialized, so after deserialization it is not restored and
    /// must be set again through Logger. The injected services are held in get-only properties.
    /// </summary>
    [Serializable]
    public class UncertaintyCalculations : IUncertaintyCalculations
    {
        /// <summary>
        /// Default relative accuracy for the plausibility check (1%). It is the 'accuracy' term in
        /// the minimum sample weight formula alpha*S / (accuracy - beta*S).
        /// </summary>
        public const double Accuracy = 0.01;
        /// <summary>
        /// Reported k factor for a point whose expanded uncertainty was replaced by the CMC value,
        /// instead of the k derived from effective degrees of freedom.
        /// </summary>
        private const double CoverageFactor = 2;
        
        [NonSerialized]
        private ILogger _logger = NullLogger.Instance;
        
        /// <summary>
        /// Same instance as Components. Some methods read it through this field and others through
        /// the property, so both must stay assigned together.
        /// </summary>
        private IUncertaintyComponents _uncertaintyComponents;
        /// <summary>
        /// Safety factor S used by the minimum sample weight check when the caller passes none.
        /// </summary>
        public double DefaultSafetyFactor => 2;

        /// <summary>
        /// Its AccSettings switch OIML least-accurate-weight handling, error-of-indication rounding
        /// to the uncertainty precision, and the beta factor of the approximation check.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ITechnicianInfo TechnicianInfo { get; set; }

        /// <summary>
        /// Stores the collaborators without checking them for null; a null service only fails when
        /// a method first uses it.
        /// </summary>
        public UncertaintyCalculations(IWeightUnitConversion weightUnitConversion, 
            IUncertaintyComponents components, 
            IDegreeOfFreedomKFactorProcess kFactorProcess,
            IWeightDetailsProcess weightDetails, 
            ITechnicianInfo technicianInfo)
        {
            KFactorProcess = kFactorProcess;
            WeightDetails = weightDetails;
            WeightUnitConversion = weightUnitConversion;
            TechnicianInfo = technicianInfo;
            _uncertaintyComponents = components;
            Components = components;
        }

        [System.Xml.Serialization.XmlIgnore]
        public ILogger Logger
        {
            get { return _logger; }
            set { _logger = value; }
        }
        public IWeightDetailsProcess WeightDetails { get; }
        public IUncertaintyComponents Components { get; }
        private IDegreeOfFreedomKFactorProcess KFactorProcess { get; }
        private IWeightUnitConversion WeightUnitConversion { get; }

        /// <summary>
        /// Builds the four indication components for one reading at one test load. The
        /// load-dependent rounding term (u1) uses the readability of the range that holds the
        /// displayed value. The zero term (u2) uses the zero readability supplied by the caller.
        /// The off-centre term (u3) uses the first eccentricity test's max deviation for the chosen
        /// option and is 0 when there is no eccentricity test. The repeatability term (u4) becomes
        /// 0 when the component service returns null.
        /// </summary>
        public UncertaintyOfIndication CalculateUncertaintyOfIndication(IAccCertificate certificate, Options? option, ErrorOfIndicationReading reading, double testLoadValue, double zeroPointReadability)
        {
            var eccentricity = certificate.Eccentricity.Tests.FirstOrDefault();
            // A null option selects the AsLeft deviation here and the AsLeft point below, because
            // only Options.AsFound is tested for.
            NumberDisplay cmv = eccentricity == null
                                ? (NumberDisplay)0.0
                                : option == Options.AsFound ? eccentricity.AsFoundEurametMaxDeviation : eccentricity.AsLeftEurametMaxDeviation;

            var point = option == Options.AsFound ? reading.AsFound : reading.AsLeft;

            // In changeover display mode, the range and readability are looked up by the value of
            // load instead of the displayed value.
            NumberDisplay displayValue = certificate.SelectedDisplayMode == DisplayMode.Changeover
                ? point.ValueOfLoad
                : point.Value;

            var referenceRange = certificate.Device.GetRangeByLoad(displayValue);
            // Walks forward through the chained ranges until one whose maximum capacity reaches
            // the display value. It stops on the last range when none is large enough, so
            // readability always comes from some range.
            for (; referenceRange.GetMaxCapacity(false) < displayValue && referenceRange.Next != null; referenceRange = referenceRange.Next) { }

            double readability = certificate.Device.GetReadability(referenceRange);

            double u1 = Components.GetRoundingErrorOfIndicationAtLoadAtCalibration(certificate, displayValue, readability);
            double u2 = Components.GetRoundingErrorOfNoLoadIndicationAtCalibration(certificate, zeroPointReadability);
            double u3 = eccentricity == null ? 0 : Components.GetErrorDueToOffCenterPosition(testLoadValue, cmv, eccentricity.Cmv.ActualValue);
            double u4 = Components.GetErrorDueToRepeatability(certificate, option, testLoadValue) ?? 0;

            return new UncertaintyOfIndication(testLoadValue, u1, u2, u3, u4);
        }

        /// <summary>
        /// Builds the four reference-mass components for one test load and its weight sets. OIML
        /// least-accurate mode is on only when every used set is of OIML type (case-insensitive)
        /// and the technician setting IndividualWeightUncertaintyReadonly is true. An empty set
        /// list passes the All check, so the setting alone decides in that case.
        /// </summary>
        public UncertaintyOfMass CalculateUncertaintyOfMass(IAccCertificate certificate, Options? option, double testLoadValue, IEnumerable<WeightEquipment> usedWeightSets)
        {
            string weightClass;
            IList<WeightEquipment> usedWeightSetsList = usedWeightSets as IList<WeightEquipment> ?? usedWeightSets.ToList();
            var isOiml = usedWeightSets.All(ws => ws.WeightSetType.Equals(WeightSetType.OIML.ToString(), StringComparison.InvariantCultureIgnoreCase)) && TechnicianInfo.AccSettings.IndividualWeightUncertaintyReadonly;

            // Weight classes of the certificate's selected weights, sorted in descending string
            // order. The first group is therefore the class with the highest name, for example M1
            // before F2 before E2.
            var weightBoxes = certificate.SelectedWeights.GroupBy(x => x.Class).OrderByDescending(x => x.Key);
            // Only with more than one class among the selected weights is the highest-named class
            // checked. Every used weight's nominal must exist in that class, otherwise the
            // calculation stops with MissingLeastAccurateWeightDetail.
            if (isOiml && weightBoxes.Count() > 1)
            {
                var allWeightDetails = usedWeightSetsList.SelectMany(x => x.Details);
                var leastOccurateBox = weightBoxes.FirstOrDefault();
                weightClass = leastOccurateBox.Key;
                
                if (allWeightDetails.Any(w => !WeightDetails.IsWeightAvailable(weightClass, (double)w.Nominal, certificate.Device.WeightSystem.ToString())))
                {
                    throw new UncertaintyCalculationException(ErrorIdentifiers.MissingLeastAccurateWeightDetail, "mpe", $"Could not find weight for load {testLoadValue} in least occurate class");
                }
            }

            // The same helper runs twice. The first call allows the CMV/OIML uncertainty path and
            // feeds the reference-mass term. The second call forces plain class MPE values and
            // feeds the buoyancy term.
            var mpes = GetMpe(certificate, testLoadValue, true, usedWeightSetsList, isOiml);
            var massses = GetMpe(certificate, testLoadValue, false, usedWeightSetsList, isOiml);

            var u5 = Components.GetUncertaintyDueToReferenceMass(certificate, mpes);
            // The adjustment flag is AsLeft only for Options.AsLeft. A null option uses AsFound
            // here, unlike the indication method, which uses AsLeft for null.
            var u6 = Components.GetCorrectionForAirBuoyancy(certificate, massses, testLoadValue, option == Options.AsLeft ? certificate.Device.AsLeftAdjustmentsMade : certificate.Device.AsFoundAdjustmentsMade, usedWeightSetsList, isOiml);
            var u7 = Components.GetCorrectionForDriftOfWeightsSinceLastCalibration(certificate, usedWeightSetsList, isOiml);
            var u8 = Components.GetCorrectionForConvection(certificate, testLoadValue, usedWeightSetsList, isOiml);

            return new UncertaintyOfMass(testLoadValue, u5, u6, u7, u8);
        }
        /// <summary>
        /// Runs the full at-calibration pass for one option and returns one tuple per point that is
        /// also in the in-use reading set: reference value, displayed indication and standard
        /// uncertainty in the device unit. As side effects, it writes uncertainty, k factor, format
        /// and CMC flag onto each reading point, may re-round the deviation, and stores expanded U,
        /// k and Veff per point.
        /// </summary>
        public List<Tuple<double, double, double>> CalculateUncertaintyValues(IAccCertificate certificate, Options option, string uncertaintyComponentsUnitOfMeasure)
        {
            var result = new List<Tuple<double, double, double>>();

            IList<ErrorOfIndicationReading> errorOfIndicationReadingsForUncertaintyAtCalibration = _uncertaintyComponents.GetErrorOfIndicationReadingsForUncertaintyAtCalibration(certificate);
            IList<ErrorOfIndicationReading> errorOfIndicationReadingsForUncertaintyInUse = _uncertaintyComponents.GetErrorOfIndicationReadingsForUncertaintyInUse(certificate);

            // The last at-calibration reading counts as the second zero point only when its test
            // load for this option is approximately 0. Only then is its readability taken as
            // zeroPointReadability.
            var lastZeroReading = errorOfIndicationReadingsForUncertaintyAtCalibration.LastOrDefault();
            double? zeroPointReadability = null;
            // The first zero is the reading with TestPoint 1. If it or its point is missing,
            // firstZeroReadingReadability is null, and later points that rely on it fail when
            // .Value is read.
            var firstZeroIndication = errorOfIndicationReadingsForUncertaintyAtCalibration.FirstOrDefault(x => x.TestPoint == 1);
            var firstZeroReading = option != Options.AsFound ? firstZeroIndication?.AsLeft : firstZeroIndication?.AsFound;
            var firstZeroReadingReadability = firstZeroReading?.Readability;

            var needsSecondZeroCpReadability = lastZeroReading != null && lastZeroReading.ReadingTestLoadValue(option).AlmostEqual(0);
            if (needsSecondZeroCpReadability)
            {
                var lastZeroPointReading = option == Options.AsFound ? lastZeroReading.AsFound : lastZeroReading.AsLeft;
                zeroPointReadability = lastZeroPointReading.Readability;
            }

            // Decreasing readings are measured back towards zero, so a second zero reading is
            // required before any of them can be evaluated.
            if (errorOfIndicationReadingsForUncertaintyAtCalibration.Any(x => x.IsDecreasing) && !zeroPointReadability.HasValue)
            {
                throw new ApplicationException("Unable to find second zero test point. When performing decreasing measurements, second zero reading is mandatory.");
            }

            foreach (var reading in errorOfIndicationReadingsForUncertaintyAtCalibration)
            {
                // Because && binds tighter than ||, decreasing readings and the second-zero point
                // itself use the second zero's readability. Every other point uses the first
                // zero's readability.
                double? zeroPointReading = (reading.IsDecreasing || reading.TestPoint == lastZeroReading?.TestPoint && needsSecondZeroCpReadability) ? zeroPointReadability.GetValueOrDefault() : firstZeroReadingReadability;

                var repeatabilityError = _uncertaintyComponents.GetErrorDueToRepeatability(certificate, option, (double) reading.ReadingTestLoadValue(option));

                var u = GetStandardUncertaintyOfDiscreteValues(certificate, option, reading.TestPoint, zeroPointReading.Value);
                var kvalue = GetKFactor(certificate, option, u, repeatabilityError ?? 0);
                var expandedResult = GetExpandedUncertaintyAtCalibration(certificate, kvalue, u, (double)reading.ReadingTestLoadValue(option), certificate.SelectedWeights);
                double expandedUncertaintyAtCalibration = expandedResult.Item1;
                bool cmcApplied = expandedResult.Item2;

                double actualReadability = option == Options.AsFound ? reading.AsFound.Readability : reading.AsLeft.Readability;
                double displayableReadability = actualReadability;
                // For metric devices above the division cut-off, the readability is scaled by 1000
                // for format and display purposes only. displayableReadability keeps the unscaled
                // value for rounding in the device unit.
                if (certificate.DeviceIsMetricAndMoreThanDivisionCutOff)
                {
                    actualReadability *= 1000d;
                }

                // The uncertainty format has one more decimal than the readability. For example,
                // readability 0.01 gives a format based on 0.001.
                string expandedUnitsOfMeasure = (actualReadability * 0.1).GetFormatString();
                double kFactor = cmcApplied ? CoverageFactor : kvalue;
                // The Welch-Satterthwaite value is infinite when the repeatability error is 0 or
                // there are 10 or more readings. Veff is then stored as null rather than infinity.
                double? effectiveUncertainty = GetWelchSatterthwaiteFormulaValue(certificate, option, u, repeatabilityError ?? 0).AlmostEqual(double.PositiveInfinity) ? null : GetWelchSatterthwaiteFormulaValue(certificate, option, u, repeatabilityError ?? 0);

                // Add calculated values to storage
                CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.ExpandedUncertaintyAtCalibration, expandedUncertaintyAtCalibration, reading.TestPoint, option, (double)reading.ReadingTestLoadValue(option));
                CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.KFactor, kFactor, reading.TestPoint, option, (double)reading.ReadingTestLoadValue(option));
                CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Veff, effectiveUncertainty, reading.TestPoint, option, (double)reading.ReadingTestLoadValue(option));

                // The standard and expanded uncertainties are converted from the device unit to
                // the requested components unit before being written to the point. The tuple
                // returned below keeps u unconverted.
                var nonExpandedUncertainty = UnitConversionInstance.WeightConverter.Convert(u, certificate.Device.UnitOfMeasure, uncertaintyComponentsUnitOfMeasure);
                var expandedUncertainty = UnitConversionInstance.WeightConverter.Convert(expandedUncertaintyAtCalibration, certificate.Device.UnitOfMeasure, uncertaintyComponentsUnitOfMeasure);
                // Rounds the expanded value, still in the device unit, to the displayable
                // readability. This rounded value gives the precision used for the deviation
                // below.
                var roundedNonExpanded = GetRoundedUncertainty(expandedUncertaintyAtCalibration, displayableReadability);
                var point = option == Options.AsFound ? reading.AsFound : reading.AsLeft;
                point.UncertanityUnitOfMeasure = uncertaintyComponentsUnitOfMeasure;
                point.NonExpandedUncertainty = nonExpandedUncertainty;
                point.NonExpandedUncertainty.Format = expandedUnitsOfMeasure;
                point.KFactor = kFactor;

                // Only accredited certificates have their deviation re-rounded. That method also
                // returns the deviation unchanged unless the precision setting is on.
                if (certificate.IsAccredited)
                {
                    point.Deviation = RoundErrorOfIndicationToExpandedUncertainty(point.Deviation, roundedNonExpanded);
                }

                // In changeover mode the display precision is one tenth of the (possibly scaled)
                // readability; otherwise it is the readability itself.
                var displayNonExpandedUncertainty = certificate.SelectedDisplayMode == DisplayMode.Changeover ? actualReadability * 0.1 : actualReadability;
                point.ExpandedUncertainty = GetRoundedUncertainty(expandedUncertainty, displayNonExpandedUncertainty);
                point.CmcApplied = cmcApplied;

                // When the setting is on, the expanded uncertainty is rounded again to two
                // significant digits in the device unit. That result is converted back and
                // replaces the value and format set just above.
                if (TechnicianInfo.AccSettings.RoundErrorOfIndicationToExpandedUncertaintyPrecision)
                {
                    var expandedUncertaintyMassValue = UnitConversionInstance.WeightConverter.Convert(point.ExpandedUncertainty, uncertaintyComponentsUnitOfMeasure, certificate.Device.UnitOfMeasure);
                    var roundedTo2SigDigitsUValue = RoundingMath.RoundToSignificantDigits(expandedUncertaintyMassValue, 2, RoundingMath.RoundingMode.Normal);

                    // Say we have the following values...
                    //      U=0.999999, and resolution value of 0.000001
                    var readabilityPlace = displayableReadability.GetFullDecimalCount(); // e.g. 6
                    // handle the case where rounding to 2 significant digits increases the decimal count, i.e. round(0.999999, 2)=1
                    var decimalCount = roundedTo2SigDigitsUValue.GetSignificantDigitsPlace(2) - readabilityPlace;
                    // A positive decimalCount means the second significant digit would lie finer
                    // than the readability allows. The number of significant digits is reduced by
                    // that excess.
                    if (decimalCount > 0)
                    {
                        roundedTo2SigDigitsUValue = RoundingMath.RoundToSignificantDigits(roundedTo2SigDigitsUValue, 2 - decimalCount, RoundingMath.RoundingMode.Normal);
                    }

                    roundedTo2SigDigitsUValue = UnitConversionInstance.WeightConverter.Convert(roundedTo2SigDigitsUValue, certificate.Device.UnitOfMeasure, uncertaintyComponentsUnitOfMeasure);
                    point.ExpandedUncertainty = roundedTo2SigDigitsUValue;

                    var expandedUncertaintyDecimalCount = displayNonExpandedUncertainty.GetFullDecimalCount();
                    // A zero result takes the display precision format. Otherwise the decimals are
                    // the smaller of the display precision's decimal count and the place of the
                    // second significant digit.
                    point.ExpandedUncertainty.Format = roundedTo2SigDigitsUValue == 0d ? displayNonExpandedUncertainty.GetFormatString() : Extensions.GetFormatStringByNumberOfDecimals(Math.Min(expandedUncertaintyDecimalCount, roundedTo2SigDigitsUValue.GetSignificantDigitsPlace(2)));

                    var expandedUValue = UnitConversionInstance.WeightConverter.Convert(point.ExpandedUncertainty, uncertaintyComponentsUnitOfMeasure, certificate.Device.UnitOfMeasure);
                    var calculatedCmc = point.CmcApplied.GetValueOrDefault(false); // may have already been set on point.ExpandedUncertainty above
                    // The CMC comparison is repeated on the rounded value with <= instead of <. A
                    // point flagged by either comparison keeps CmcApplied true.
                    bool roundedCmcApplied = GetExpandedUncertaintyOrCmc(certificate.UseSubstitutionMethod, expandedUValue, (double)reading.ReadingTestLoadValue(option), certificate.SelectedWeights, true).Item2;
                    point.CmcApplied = calculatedCmc || roundedCmcApplied;
                }

                if (errorOfIndicationReadingsForUncertaintyInUse.Count(x => x.TestPoint == reading.TestPoint) > 0)
                {
                    var pointForDisplay = option == Options.AsFound ? reading.AsFound : reading.AsLeft;
                    var displayValue = certificate.SelectedDisplayMode == DisplayMode.Changeover ? pointForDisplay.ValueOfLoad.ActualValue : pointForDisplay.Value.ActualValue;

                    // For the substitution method, the reference value is the combined load of the
                    // chosen option. Otherwise it is the reading's Cmv value. The indication
                    // follows the changeover rule used above.
                    result.Add(new Tuple<double, double, double>(certificate.UseSubstitutionMethod ? (option == Options.AsFound ? reading.AsFound : reading.AsLeft).CombinedLoad.ActualValue : reading.Cmv.ActualValue, displayValue, u));
                }
            }
            return result;
        }

        /// <summary>
        /// Derives k from the effective degrees of freedom of the given standard uncertainty and
        /// repeatability error.
        /// </summary>
        public double GetKFactor(IAccCertificate certificate, Options? option, double nonExpandedUncertainty, double errorDueToRepeatability)
        {
            var veff = GetWelchSatterthwaiteFormulaValue(certificate, option, nonExpandedUncertainty, errorDueToRepeatability);
            return KFactorProcess.GetKFactor(veff);
        }

        /// <summary>
        /// Returns floor(u^4 * (n-1) / s^4), where n is the number of readings in the first
        /// repeatability test and s is the repeatability error. For example, u=0.2, s=0.1, n=5
        /// gives 0.0016*4/0.0001 = 64. With 10 or more readings, or s approximately 0, it stays
        /// positive infinity, which callers treat as unlimited degrees of freedom.
        /// </summary>
        public double GetWelchSatterthwaiteFormulaValue(IAccCertificate certificate, Options? option, double nonExpandedUncertainty, double errorDueToRepeatability)
        {
            var result = Double.PositiveInfinity;

            int numberOfReadings;
            if (certificate.Repeatability.Tests.Count > 0) { numberOfReadings = certificate.Repeatability.Tests[0].Readings.Count; }
            else numberOfReadings = 0;

            if (numberOfReadings < 10 && !errorDueToRepeatability.AlmostEqual(0))
            {
                int df = numberOfReadings - 1;
                result = Math.Pow(nonExpandedUncertainty, 4) * df / Math.Pow(errorDueToRepeatability, 4);
                result = Math.Floor(result);
            }

            return result;
        }

        /// <summary>
        /// Expanded uncertainty is k times the standard uncertainty, then checked against the CMC
        /// value for this load and these weights.
        /// </summary>
        public Tuple<double, bool> GetExpandedUncertaintyAtCalibration(IAccCertificate certificate, double kFactor, double nonExpandedUncertainty, double load, IEnumerable<WeightEquipment> weights)
        {
            var expanded = kFactor * nonExpandedUncertainty;
            return GetExpandedUncertaintyOrCmc(certificate.UseSubstitutionMethod, expanded, load, weights);
        }

        /// <summary>
        /// Returns the CMC value and true when the expanded value is below the CMC value and the
        /// load is not negative. Otherwise it returns the expanded value and false. For example,
        /// expanded 0.03 with CMC 0.05 gives (0.05, true). The equality flag makes an expanded
        /// value equal to the CMC value count as well.
        /// </summary>
        private Tuple<double, bool> GetExpandedUncertaintyOrCmc(bool useSubstitutionMethod, double expanded, double load, IEnumerable<WeightEquipment> weights, bool equality = false)
        {
            double cmc = (double)CalibrationAndMeasurementCapabilities.CalibrationAndMeasurementCapabilities.Instance.GetCmcValue(load, weights, useSubstitutionMethod);
            var isCmc = (equality ? expanded <= cmc : expanded < cmc) && load >= 0;
            return new Tuple<double, bool>(isCmc ? cmc : expanded, isCmc);
        }

        /// <summary>
        /// Rounds to two significant digits, but not to more decimals than the place one decade
        /// below the resolution. When that rounding moves the value by more than 5% of itself, it
        /// rounds up at the same decimal place instead, so a coarse rounding never reduces U much.
        /// A zero input gives 0/0, which is NaN, so the comparison is false and the first rounding
        /// is kept.
        /// </summary>
        public NumberDisplay GetRoundedUncertainty(double calculatedU, double resolution)
        {
            int standardSigDigits = 2;
            var significantDigitsPlace = calculatedU.GetSignificantDigitsPlace(standardSigDigits);
            var readabilityPlace = (resolution * 0.1).GetFirstDecimalCount();
            var roundingDigits = Math.Min(significantDigitsPlace, readabilityPlace);
            var result = calculatedU.RoundToStrict(roundingDigits, standardSigDigits); // round with stadard sig digits (2)
            if (Math.Abs(calculatedU - result) / calculatedU > 0.05) // if the rounding changed the value by more than 5%
            {
                result = calculatedU.RoundUp(roundingDigits);
            }

            // The format shows exactly the number of decimals that was used for rounding.
            return new NumberDisplay(result, Extensions.GetFormatStringByNumberOfDecimals(roundingDigits));
        }

        /// <summary>
        /// Rounds an error of indication to the precision of an already rounded expanded
        /// uncertainty, working from its display string. It returns the input unchanged unless
        /// RoundErrorOfIndicationToExpandedUncertaintyPrecision is set.
        /// </summary>
        public NumberDisplay RoundErrorOfIndicationToExpandedUncertainty(NumberDisplay errorOfIndication, NumberDisplay expandedUncertainty)
        {
            if (!TechnicianInfo.AccSettings.RoundErrorOfIndicationToExpandedUncertaintyPrecision)
            {
                return errorOfIndication;
            }

            // Display is parsed with the current culture, so it must have been formatted with the
            // same culture. The decimal-separator test below uses that culture's separator as
            // well.
            double uValue = double.Parse(expandedUncertainty.Display);
            int uDigits = Extensions.GetNumberOfSignificantFigures(expandedUncertainty.Display);

            double result;

            string decimalSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // first check if the uncertanity display value is containing a decimal seperator
            if(expandedUncertainty.Display.Contains(decimalSeparator))
            {
                // round to the number of decimals shown in the uncertainty, including trailing zeroes
                result = errorOfIndication.ActualValue.RoundTo(expandedUncertainty.Display.GetFullDecimalCountIncludingTrailingZeroes());
            } 
            else
            {
                // else round according to the number of digits of the uncertainty
                int digitsTotal = (int)Math.Ceiling(Math.Log10(uValue));
                // Ceiling of log10 gives the number of integer digits, for example 123 gives 3.
                // The two counts give how far the uncertainty's magnitude lies above or below the
                // error's magnitude.
                int digitsTruncated = (int)Math.Ceiling(Math.Log10(errorOfIndication.ActualValue));
                int digitsDifference = digitsTotal - digitsTruncated;

                // For an exact power of ten, log10 is whole, so Ceiling undercounts by one; for
                // example, 100 gives 2 instead of 3. Only the uncertainty gets this correction.
                if (Math.Log10(uValue) % 1 == 0)
                {
                    digitsDifference++;
                }
                // and the amount of decimals needs to be calculated by the number of uDigits
                int round = uDigits - digitsDifference;


                result = errorOfIndication.ActualValue.RoundToStrict(0, round);
            }


            // The result keeps the larger minimum precision of the two input formats, so neither
            // value's shown precision is lost.
            var minFormatN = Math.Max(errorOfIndication.Format.GetMinValueFromStringFormat(), expandedUncertainty.Format.GetMinValueFromStringFormat());
            return new NumberDisplay(result, minFormatN.GetFullFormatString());
        }

        /// <summary>
        /// Finds the first reading at this test point that is not a substitution step, skipping
        /// pre-test loads unless they are common points. It returns 0 without storing anything when
        /// there is none. Otherwise, readings that use a substitution load go through the
        /// substitution formula and the rest through the single-load formula. The result is stored
        /// per point. A non-null option is required, since option.Value is read.
        /// </summary>
        public double GetStandardUncertaintyOfDiscreteValues(IAccCertificate certificate, Options? option, int point, double zeroPointReadability)
        {
            ErrorOfIndicationReading zeroReading = certificate
                                                   .ErrorOfIndication
                                                   .Tests
                                                   .SelectMany(x => x.Readings)
                                                   .FirstOrDefault(x => x.TestPoint == point && x.IsSubstitutionStep != true && (x.PreTestLoad != true || x.CommonPoint != false));

            if (zeroReading == null)
            {
                return 0.0;
            }

            var result = 0.0;

            if (zeroReading.UseSubstitutionLoad())
            {
                result = GetStandardUncertaintyForSubstitutionLoad(certificate, option, point, zeroReading, zeroPointReadability);
            }
            else
            {
                //No substitution; use one test load
                result = GetStandardUncertaintyForStandardLoad(certificate, option, point, zeroReading, zeroPointReadability);
            }

            // Add calculated values to storage
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.StandardUncertaintyOfDiscreteValues, result, point, option.Value, (double)zeroReading.ReadingTestLoadValue(option.Value));

            return result;
        }

        /// <summary>
        /// Weighted mean of the error of indication: the sum of each point's second component
        /// divided by the sum of its first component, both from the component service. An empty
        /// list or a zero denominator returns 0.
        /// </summary>
        public double GetApproximationOfTheErrorOfIndication(List<Tuple<double, double, double>> readingValue)
        {
            double approximateIntermediate = 0;
            double approximateIntermediateSum = 0;
            foreach (var value in readingValue)
            {
                var applicationPoint = value.Item2; //readingValueOfApproximation
                var standardUncertainty = value.Item3; //uSubN

                var approximationComponents = Components.GetApproximationOfTheErrorOfIndicationAtPoint(applicationPoint, value.Item1, standardUncertainty);

                approximateIntermediate += approximationComponents.Item2; //approximationIntermediate1
                approximateIntermediateSum += approximationComponents.Item1; // approximationIntermediateSum
            }

            if (approximateIntermediateSum != 0)
            {
                return approximateIntermediate / approximateIntermediateSum;
            }
            return 0;
        }

        /// <summary>
        /// Returns sqrt(1 / sum) of the same first components used as the denominator of the
        /// approximation. A zero sum, including an empty list, gives 0 instead of an infinite
        /// value.
        /// </summary>
        public double GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(List<Tuple<double, double, double>> readingValues)
        {
            double measurementUncertaintyIntermediate2Sum = 0;

            foreach (var value in readingValues)
            {
                var applicationPoint = value.Item2; //readingValueOfApproximation
                var standardUncertainty = value.Item3; //uSubN

                var approximationComponents = Components.GetApproximationOfTheErrorOfIndicationAtPoint(applicationPoint, value.Item1, standardUncertainty);

                measurementUncertaintyIntermediate2Sum += approximationComponents.Item1; //approximationIntermediate2
            }

            return Math.Sqrt(measurementUncertaintyIntermediate2Sum == 0 ? 0 : 1 / measurementUncertaintyIntermediate2Sum);
        }

        /// <summary>
        /// Accepts the approximation when the chi-squared sum is at most beta times (count - 1).
        /// For example, 5 points with beta 1 allow a sum up to 4. An empty list gives a limit of
        /// -beta, so it fails for any positive beta.
        /// </summary>
        public bool GetValidationOfTheApproximation(double approximation, List<Tuple<double, double, double>> readingValues)
        {
            double chiSquaredSum = 0.0;

            foreach (var value in readingValues)
            {
                var applicableIndication = value.Item2; //readingValueOfApproximation
                var standardUncertainty = value.Item3; //uSubN
                chiSquaredSum += Components.GetChiSquaredPart(applicableIndication, value.Item1, standardUncertainty, approximation);
            }

            int numReadingValues = readingValues.Count - 1;
            double betaFactor = TechnicianInfo.AccSettings.ValidationOfTheApproximationBetaFactor;

            return chiSquaredSum <= betaFactor * numReadingValues;
        }

        /// <summary>
        /// Returns (uWmn, uWm): twice the root of the load-independent variance plus the
        /// load-proportional variance times the squared load, at the range's minimum load and at
        /// its maximum capacity. Every component and the two variances are stored per range, keyed
        /// by the range's minimum load. A non-null option is required.
        /// </summary>
        public Tuple<double, double> GetGlobalUncertaintyOfWeighingResults(IAccCertificate certificate, Options? option, double approximation, double uncertaintyOfTheError, Range range)
        {
            NumberDisplay rangeMaxCapacity = range.MaxCapacity;
            double rangeMinCapacity = certificate.Device.GetMinLoad(range.Number);

            var u1 = Components.GetRoundingErrorOfIndicationAtLoadInUse(certificate, rangeMaxCapacity);
            var u2 = Components.GetRoundingErrorOfNoLoadIndicationInUse(certificate);
            var u4 = Components.GetErrorDueToRepeatability(certificate, option, range);
            var u10 = uncertaintyOfTheError;
            var u11 = Components.GetErrorDueToOffCenterPosition(certificate, option);
            var u12 = Components.GetUncertaintyDueToTareBalancingOperation(certificate, option);
            var u13 = Components.GetUncertaintyDueToChangeInAmbientTemperature(certificate, option);
            var u14 = Components.GetUncertaintyDueToBouyancy(certificate);
            var u15 = Components.GetUncertaintyDueToCreepAndHysteresis(certificate, option);

            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U1, u1, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U2, u2, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U4, u4, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U10, u10, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U11, u11, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U12, u12, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U13, u13, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U14, u14, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U15, u15, range, option.Value, rangeMinCapacity);

            // when using the least accurate set of weights will take the uncertainty from that set, if thats not available use the regular u4
            var repeatabilityAlternateStdDeviations = Components.RepeatabilityAlternateStdDeviations(certificate, option);

            var alpha2W = Math.Pow(u1, 2) + Math.Pow(u2, 2) + Math.Pow(u4 ?? 0, 2);
            double? alpha2WAlternate;

            if (repeatabilityAlternateStdDeviations.HasValue)
            {
                alpha2WAlternate = Math.Pow(u1, 2) + Math.Pow(u2, 2) + Math.Pow(repeatabilityAlternateStdDeviations.Value, 2);
            }
            else
            {
                alpha2WAlternate = null;
            }

            // Terms that grow with load, namely the approximation uncertainty, temperature, tare,
            // off-centre, buoyancy and creep. Each is squared, then multiplied by the squared load
            // below.
            var beta2W = Math.Pow(u10, 2) + Math.Pow(u13, 2) + Math.Pow(u12, 2) + Math.Pow(u11, 2) + Math.Pow(u14, 2) + Math.Pow(u15, 2);

            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Alpha2W, alpha2W, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Alpha2WAlternate, alpha2WAlternate, range, option.Value, rangeMinCapacity);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Beta2W, beta2W, range, option.Value, rangeMinCapacity);

            var rangeMinLoad = certificate.Device.GetMinLoad(range.Number);
            var rangeMaxLoad = range.MaxCapacity;
            var uWmn = 2 * Math.Sqrt(alpha2W + beta2W * Math.Pow(rangeMinLoad, 2));
            // For example, alpha2W 0.0003, beta2W 1e-8 and Max 100 give 0.0003 + 1e-8*10000 =
            // 0.0004, whose root is 0.02, so uWm = 0.04.
            var uWm = 2 * Math.Sqrt((alpha2WAlternate ?? alpha2W) + beta2W * Math.Pow((double)rangeMaxLoad, 2));

            return new Tuple<double, double>(uWmn, uWm);
        }

        /// <summary>
        /// Turns the two end-point uncertainties into a straight line U(l) = alpha + beta*l for the
        /// range, with the absolute approximation added as the error-of-indication contribution.
        /// </summary>
        public Tuple<double, double> GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(IAccCertificate certificate, double uWmn, double uWm, double approximation, Range range)
        {
            var rangeMinCapacity = certificate.Device.GetMinLoad(range.Number);
            var rangeMaxCapacity = (double)range.MaxCapacity;

            var alphaGlobal = GetAlphaGlobal(uWmn, rangeMinCapacity, approximation);
            var betaGlobal = GetBetaGlobal(uWmn, uWm, rangeMinCapacity, rangeMaxCapacity, approximation);

            return new Tuple<double, double>(alphaGlobal, betaGlobal);
        }

        /// <summary>
        /// Linear uncertainty measured from the range's minimum load. It is used for the first
        /// range and for ranges of non-wide-range instruments.
        /// </summary>
        public double GetMeasurementUncertaintyFine(double alpha, double beta, double load, double rangeMinCapacity)
        {
            //l < Max1
            return alpha + beta * (load - rangeMinCapacity);
        }

        /// <summary>
        /// Linear uncertainty measured from zero load. It is used for ranges after the first on
        /// wide-range instruments.
        /// </summary>
        public double GetMeasurementUncertaintyCoarse(double alpha, double beta, double load)
        {
            //l > Max2
            return alpha + beta * load;
        }

        /// <summary>
        /// Recomputes the approximation and each range's alpha and beta from the at-calibration
        /// readings, without writing onto the reading points. It then evaluates the linear
        /// uncertainty at factor times the maximum capacity. The zero readability comes from the
        /// first non-pre-test TestPoint 1 reading in the in-use set; it is 0 when that reading is
        /// missing.
        /// </summary>
        public double GetMeasurementUncertaintyAtFactor(IAccCertificate certificate, Options? option, double factor)
        {
            IList<ErrorOfIndicationReading> uncertaintyAtCalibrationReadings = Components.GetErrorOfIndicationReadingsForUncertaintyAtCalibration(certificate);
            IList<ErrorOfIndicationReading> allErrorOfIndicationReadingsForUncertainty = Components.GetErrorOfIndicationReadingsForUncertaintyInUse(certificate);

            var reading = allErrorOfIndicationReadingsForUncertainty
                          .FirstOrDefault(x => x.TestPoint == 1 && x.PreTestLoad != true);
            ErrorOfIndicationReadingPoint point = option != Options.AsFound ? reading?.AsLeft : reading?.AsFound;
            var zeroPointReadability = point?.Readability;

            var ulist = new List<Tuple<double, double, double>>();
            foreach (var errorOfIndicationReading in uncertaintyAtCalibrationReadings)
            {
                var readingPoint = option == Options.AsFound ? errorOfIndicationReading.AsFound : errorOfIndicationReading.AsLeft;
                var readingValue = certificate.SelectedDisplayMode == DisplayMode.Changeover ? readingPoint.ValueOfLoad.ActualValue : readingPoint.Value.ActualValue;

                var uValue = GetStandardUncertaintyOfDiscreteValues(certificate, option, errorOfIndicationReading.TestPoint, zeroPointReadability.GetValueOrDefault());

                // Only points that are also in the in-use set contribute, using the same tuple
                // layout as CalculateUncertaintyValues.
                if (allErrorOfIndicationReadingsForUncertainty.Count(x => x.TestPoint == errorOfIndicationReading.TestPoint) > 0)
                {
                    ulist.Add(new Tuple<double, double, double>(certificate.UseSubstitutionMethod ? (option == Options.AsFound ? errorOfIndicationReading.AsFound : errorOfIndicationReading.AsLeft).CombinedLoad.ActualValue : errorOfIndicationReading.Cmv.ActualValue, readingValue, uValue));
                }
            }

            var approximation = GetApproximationOfTheErrorOfIndication(ulist);
            var uncertaintyOfTheError = GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(ulist);
            var rangesUncertainty = new List<RangeUncertainty>();
            foreach (var range in certificate.Device.Ranges)
            {
                var rangeMinCapacity = certificate.Device.GetMinLoad(range.Number);
                var uncertaintyValues = new RangeUncertaintyValues();
                //3.1 and 4.1
                var localUncertainty = GetGlobalUncertaintyOfWeighingResults(certificate, option, approximation, uncertaintyOfTheError, range);
                uncertaintyValues.UwMin.Actual = localUncertainty.Item1;
                uncertaintyValues.UwMax.Actual = localUncertainty.Item2;

                var globalUncertainty = GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(certificate, uncertaintyValues.UwMin.ActualValue, uncertaintyValues.UwMax.ActualValue, approximation, range);
                uncertaintyValues.Alpha.Actual = globalUncertainty.Item1;
                uncertaintyValues.Beta.Actual = globalUncertainty.Item2;

                // Add calculated values to storage
                CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.A1, approximation, range, option.Value, rangeMinCapacity);
                CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Alpha, globalUncertainty.Item1, range, option.Value, rangeMinCapacity);
                CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Beta, globalUncertainty.Item2, range, option.Value, rangeMinCapacity);

                // Ranges sharing a number share one entry, and the later range's values replace
                // the earlier ones.
                var rangeUncertainty = rangesUncertainty.FirstOrDefault(x => x.RangeNumber == range.Number);
                if (rangeUncertainty == null)
                {
                    rangeUncertainty = new RangeUncertainty { RangeNumber = range.Number };
                    rangesUncertainty.Add(rangeUncertainty);
                }

                // The values are kept in AsFound whatever the option, and the lookup below reads
                // them from there.
                rangeUncertainty.AsFound = uncertaintyValues;
            }

            //8.4
            // The factor scales the maximum capacity of the range at index 0. The range that takes
            // the resulting load decides which alpha and beta apply.
            var maxCapacity = certificate.Device.GetMaxCapacity(0) * factor;
            var rangeAtLoad = certificate.Device.GetRangeByLoad(maxCapacity);
            var uncertaintyForRange = rangesUncertainty.FirstOrDefault(x => x.RangeNumber == rangeAtLoad.Number);
            if (uncertaintyForRange != null)
            {
                var uncertaintyValues = uncertaintyForRange.AsFound;
                // Wide-range instruments measure ranges after the first from zero load; every
                // other case measures from the range's minimum load. When no computed range
                // matches, the result is 0.
                if (rangeAtLoad.Number > 1 && certificate.Device.InstrumentType == RangeType.WideRange)
                {
                    return GetMeasurementUncertaintyCoarse(uncertaintyValues.Alpha.ActualValue, uncertaintyValues.Beta.ActualValue, maxCapacity);
                }

                return GetMeasurementUncertaintyFine(uncertaintyValues.Alpha.ActualValue, uncertaintyValues.Beta.ActualValue, maxCapacity, certificate.Device.GetMinLoad(uncertaintyForRange.RangeNumber));
            }

            return 0;
        }

        /// <summary>
        /// Solves alpha*S + beta*S*m = accuracy*m for m, giving m = alpha*S / (accuracy - beta*S).
        /// For example, alpha 0.02, beta 0.0002, S 2 and accuracy 0.01 give 0.04/0.0096, about
        /// 4.1667. When beta*S reaches the accuracy, the denominator is zero or negative and the
        /// result is infinite or negative.
        /// </summary>
        public (double, double) GetMinimumSampleWeight(double alpha, double beta, double safetyFactor, double accuracy, double readability, IAccCertificate certificate)
        {
            var minLoad = (alpha * safetyFactor) / (accuracy - (beta * safetyFactor));
            var result = minLoad;
            // Under the GWP tolerance annex, the second value is rounded up to the readability's
            // decimals, so 4.1667 with readability 0.01 becomes 4.17. Otherwise both values are
            // equal.
            if (certificate != null && certificate.SelectedToleranceAnnex.HasFlag(ToleranceType.Gwp))
            {
                var calcSigDigits = readability.GetFullDecimalCount();
                result = minLoad.RoundUp(calcSigDigits);
            }
            return (minLoad, result);
        }

        /// <summary>
        /// The actual value stays unrounded while the display text comes from the rounded second
        /// value, formatted the same way.
        /// </summary>
        public NumberDisplay ToMinimumWeightDisplay((double, double) value, string format)
        {
            NumberDisplay rounded = new NumberDisplay(value.Item2, format);
            return new NumberDisplay(value.Item1, format) { Display = rounded.Display };
        }

        /// <summary>
        /// Calculates the minimum sample weight that passes the uncertainty plausibility check,
        /// using the default safety factor and accuracy.
        /// </summary>
        /// <param name="certificate"></param>
        /// <param name="option"></param>
        /// <param name="readability"></param>
        /// <returns></returns>
        public double GetMinimumSampleWeightForPlausibilityCheck(IAccCertificate certificate, Options? option, double readability)
        {
            return GetMinimumSampleWeightForPlausibilityCheck(certificate, option, DefaultSafetyFactor, Accuracy, readability);
        }
        
        /// <summary>
        /// Runs the whole chain for the range at load 0: at-calibration values, approximation,
        /// global uncertainty, then alpha and beta. It returns the rounded minimum weight. Because
        /// it calls CalculateUncertaintyValues, it also rewrites the reading points and stored
        /// components for the option. A null safety factor or accuracy falls back to the defaults.
        /// </summary>
        public double GetMinimumSampleWeightForPlausibilityCheck(IAccCertificate certificate, Options? option, double? safetyFactor, double? accuracy, double readability)
        {
            var errorReadingsToUse = _uncertaintyComponents.GetErrorOfIndicationReadingsForUncertaintyInUse(certificate);

            if (safetyFactor == null)
            {
                safetyFactor = DefaultSafetyFactor;
            }
            if (accuracy == null)
            {
                accuracy = Accuracy;
            }
            
            // A null option becomes default(Options) here, but it is passed unchanged to
            // GetGlobalUncertaintyOfWeighingResults, which reads option.Value.
            var uncertaintyValues = CalculateUncertaintyValues(certificate, option.GetValueOrDefault(), certificate.UncertanityUnitOfMeasure(certificate.DeviceIsMetricAndMoreThanDivisionCutOff));
            var sigmaApprox = GetApproximationOfTheErrorOfIndication(uncertaintyValues);
            var uncertainty = GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(uncertaintyValues);
            Range range = certificate.Device.GetRangeByLoad(0);

            var globalUncertainty = GetGlobalUncertaintyOfWeighingResults(certificate, option, sigmaApprox, uncertainty, range);
            var uWmn = globalUncertainty.Item1;
            var uWm = globalUncertainty.Item2;
            var uncertainties = GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(certificate, uWmn, uWm, sigmaApprox, range);
            var alpha = uncertainties.Item1;
            var beta = uncertainties.Item2;
            var minLoad = GetMinimumSampleWeight(alpha, beta, safetyFactor.Value, accuracy.Value, readability, certificate).Item2;
            return minLoad;
        }

        /// <summary>
        /// Sums the per-weight mass contribution in milligrams and converts it to the device unit.
        /// An empty set list returns 0. Each weight whose contribution is null adds 0. Without
        /// least-accurate mode, the class is that of the used set with the highest class name, and
        /// OIML handling depends on that set's type alone.
        /// </summary>
        protected double GetMpe(IAccCertificate certificate, double load, bool includeCmvVerification, IEnumerable<WeightEquipment> usedWeightSets, bool useOimlLeastAccurateWeight)
        {
            if (!usedWeightSets.Any())
            {
                return 0;
            }
            
            var selectedWeightDetails = usedWeightSets.SelectMany(x => x.Details);
            var inferiorWeightSet = usedWeightSets.OrderByDescending(x => x.Class).FirstOrDefault();
            var isOiml = inferiorWeightSet.WeightSetType.Equals(WeightSetType.OIML.ToString(), StringComparison.InvariantCultureIgnoreCase);
            double result = 0;

            var weightBoxes = certificate.SelectedWeights.GroupBy(x => x.Class).OrderByDescending(x => x.Key);
            // In least-accurate mode with several classes on the certificate, the class comes from
            // the certificate's selected weights rather than the used sets. Every used weight must
            // exist in that class.
            if (useOimlLeastAccurateWeight && weightBoxes.Count() > 1)
            {
                var leastOccurateBox = weightBoxes.FirstOrDefault();
                var weightClass = leastOccurateBox.Key;
                if (selectedWeightDetails.Any(w => !WeightDetails.IsWeightAvailable(weightClass, (double) w.Nominal, certificate.Device.WeightSystem.ToString())))
                {
                    throw new UncertaintyCalculationException(ErrorIdentifiers.MissingLeastAccurateWeightDetail, "mpe", "Could not find weight in least occurate class");
                }
                result = selectedWeightDetails.Select(weight => new
                {
                    weight,
                    classAndWeightMpe = CalculateMpe(weight, isOiml && includeCmvVerification, weightClass, certificate.UseCmv && includeCmvVerification, certificate.Device.WeightSystem.ToString(), useOimlLeastAccurateWeight).GetValueOrDefault()
                }).Sum(c => c.classAndWeightMpe);
            }
            else
            {
                var weightClass = inferiorWeightSet.Class;
                result = selectedWeightDetails.Select(weight => new
                {
                    weight,
                    classAndWeightMpe = CalculateMpe(weight, isOiml && includeCmvVerification, weightClass, certificate.UseCmv && includeCmvVerification, certificate.Device.WeightSystem.ToString(),false).GetValueOrDefault()
                }).Sum(c => c.classAndWeightMpe);
            }
                        
            result = WeightUnitConversion.Convert(result, WeightUnit.MilliGram, certificate.Device.UnitOfMeasure);
            return result;
        }

        /// <summary>
        /// Returns one weight's contribution in milligrams. Without CMV, it is the class MPE. In
        /// least-accurate mode, it is the second value of the class's tolerance and uncertainty
        /// pair, and a missing entry throws. For OIML sets, it is the weight's own stored
        /// uncertainty. Otherwise it is the class MPE divided by 3; for example, 0.0003 g becomes
        /// 0.3 mg, then 0.1 mg.
        /// </summary>
        private double? CalculateMpe(WeightEquipment.Detail weightDetail, bool isOiml, string weightClass, bool useCmv, string weightSystem, bool useOimlLeastAccurateWeight)
        {
            if (!useCmv)
            {
                return WeightDetails.GetClassAndWeightMpeInGrams(weightClass, (double)weightDetail.Nominal, weightSystem) * 1000;
            }
            if (useOimlLeastAccurateWeight)
            {
                var weightDetails = WeightDetails.GetToleranceAndUncertaintyInGrams(weightClass, (double)weightDetail.Nominal, weightSystem);
                if (weightDetails == null)
                {
                    throw new UncertaintyCalculationException(ErrorIdentifiers.MissingLeastAccurateWeightDetail, "mpe", "Could not find weight in least occurate class");
                }
                return weightDetails.Item2 * 1000;
            }
            return isOiml ? (double?)weightDetail.Uncertainty : WeightDetails.GetClassAndWeightMpeInGrams(weightClass, (double)weightDetail.Nominal,weightSystem) * 1000 / 3;
        }

        /// <summary>
        /// Merges one mass result and one indication result into a single reporting component for
        /// the given option. The load comes from the mass result when present. At least one
        /// argument must be non-null.
        /// </summary>
        private UncertanityAtCalibrationComponent ConvertToUncertaintyComponent(UncertaintyOfMass uncertaintyOfMass, UncertaintyOfIndication uncertaintyOfIndication, Options option)
        {
            if (uncertaintyOfMass == null && uncertaintyOfIndication == null)
            {
                throw new ArgumentException("Both uncertainty of mass and uncertainty of indication cannot be empty");
            }

            var earlierOf = uncertaintyOfMass?.TestLoadValue ?? uncertaintyOfIndication.TestLoadValue;

            var result = new UncertanityAtCalibrationComponent(option) { ShouldSerializeEmptyElements = false, Load = earlierOf };
            uncertaintyOfMass?.ToCalibrationComponent(ref result);
            uncertaintyOfIndication?.ToCalibrationComponent(ref result);
            return result;
        }

        /// <summary>
        /// Alpha is the lower-end uncertainty plus the error approximation's contribution at the
        /// minimum load.
        /// </summary>
        private double GetAlphaGlobal(double uWmn, double rangeMinCapacity, double approximation)
        {
            return uWmn + rangeMinCapacity * Math.Abs(approximation);
        }

        /// <summary>
        /// Beta is the slope between the two end-point uncertainties plus the absolute
        /// approximation. If the minimum load equals the maximum capacity, the division gives an
        /// infinite or NaN value.
        /// </summary>
        private double GetBetaGlobal(double uWmn, double uWm, double rangeMinCapacity, double rangeMaxCapacity, double approximation)
        {
            return (uWm - uWmn) / (rangeMaxCapacity - rangeMinCapacity) + Math.Abs(approximation);
        }

        /// <summary>
        /// Selects the non-substitution readings, outside pre-tests, at earlier test points that
        /// also have a substitution-step reading. These are the loads that were replaced by
        /// substitution before this point.
        /// </summary>
        private IEnumerable<ErrorOfIndicationReading> GetReadingsImmediatelyPriorSubstitutionLoad(IAccCertificate certificate, int point)
        {
            return from priorSubstitution in certificate.ErrorOfIndication.Tests.Where(x => x.PreTest != true).SelectMany(x => x.Readings)
                   join substitution in certificate.ErrorOfIndication.Tests.Where(x => x.PreTest != true).SelectMany(x => x.Readings) on priorSubstitution.TestPoint equals substitution.TestPoint
                   where priorSubstitution.IsSubstitutionStep != true && substitution.IsSubstitutionStep == true && priorSubstitution.TestPoint < point
                   select priorSubstitution;
        }
        /// <summary>
        /// Single-load case: computes indication and mass components at the reading's test load,
        /// stores u1–u8 for the point, and returns their root-sum-square.
        /// </summary>
        private double GetStandardUncertaintyForStandardLoad(IAccCertificate certificate, Options? option, int point, ErrorOfIndicationReading reading, double zeroPointReadability)
        {
            NumberDisplay load = reading.ReadingTestLoadValue(option.Value);
            var weights = reading.WeightsSelectedForTest;
            UncertaintyOfIndication uncertaintyOfIndication = this.CalculateUncertaintyOfIndication(certificate, option, reading, (double)load, zeroPointReadability);
            UncertaintyOfMass uncertaintyOfMass = this.CalculateUncertaintyOfMass(certificate, option, (double)load, weights);

            // Add calculated values to storage
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U1, uncertaintyOfIndication.U1, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U2, uncertaintyOfIndication.U2, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U3, uncertaintyOfIndication.U3, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U4, uncertaintyOfIndication.U4, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U5, uncertaintyOfMass.U5, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U6, uncertaintyOfMass.U6, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U7, uncertaintyOfMass.U7, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.U8, uncertaintyOfMass.U8, point, option.Value, (double)load);

            double k2 = 0.0 + Math.Pow(uncertaintyOfIndication.U1, 2) + Math.Pow(uncertaintyOfIndication.U2, 2) + Math.Pow(uncertaintyOfIndication.U3, 2) + Math.Pow(uncertaintyOfIndication.U4, 2) + Math.Pow(uncertaintyOfMass.U5, 2) + Math.Pow(uncertaintyOfMass.U6, 2) + Math.Pow(uncertaintyOfMass.U7, 2) + Math.Pow(uncertaintyOfMass.U8, 2);
            return Math.Sqrt(k2);
        }

        /// <summary>
        /// Substitution case. The mass uncertainty of the substituted weights, counted once per
        /// prior substitution, and the extra weights at this point are added linearly and then
        /// squared. Each prior indication variance counts twice, and the final indication once. For
        /// example, 2 priors with uM 0.01, extra uM 0.005 and every uI 0.002 give 0.000625 +
        /// 0.000016 + 0.000004, whose root is about 0.0254.
        /// </summary>
        private double GetStandardUncertaintyForSubstitutionLoad(IAccCertificate certificate, Options? option, int point, ErrorOfIndicationReading reading, double zeroPointReadability)
        {
            NumberDisplay load = (option == Options.AsFound ? reading.AsFound : reading.AsLeft).CombinedLoad;

            var result = new List<UncertanityAtCalibrationComponent>();

            List<ErrorOfIndicationReading> priorReadings = GetReadingsImmediatelyPriorSubstitutionLoad(certificate, point).ToList();
            // At least one earlier substitution step is required; Last throws on an empty list.
            // The last one supplies the weights whose mass uncertainty is repeated.
            var previousReading = priorReadings.Last();

            // The previous test load is rounded to its readability so that it can be matched
            // against the indication loads below with AlmostEqual.
            var previousLoad = previousReading.TestLoad.ActualValue.RoundToProperNearest(certificate.Device.GetReadability(previousReading.TestLoad.ActualValue));

            var um_c_m = CalculateUncertaintyOfMass(certificate, option, previousLoad, previousReading.WeightsSelectedForTest);
            var um_d_m = CalculateUncertaintyOfMass(certificate, option, reading.TestLoad.ActualValue, reading.WeightsSelectedForTest);

            var previousLoads = priorReadings.Select(x => CalculateUncertaintyOfIndication(certificate, option, x, (double)(option == Options.AsFound ? x.AsFound : x.AsLeft).CombinedLoad, zeroPointReadability)).ToList();
            // First throws unless some prior indication result has the same load as the
            // substituted mass. That one is paired with the mass in the report, while all prior
            // results still count in U2.
            var UI_c = previousLoads.First(x => x.TestLoadValue.AlmostEqual(um_c_m.TestLoadValue));
            var UI_c_p = previousLoads.Where(x => !x.TestLoadValue.AlmostEqual(um_c_m.TestLoadValue));
            var UI_d_nt = CalculateUncertaintyOfIndication(certificate, option, reading, (double)load, zeroPointReadability);

            result.Add(ConvertToUncertaintyComponent(um_c_m, UI_c, option.Value));
            result.Add(ConvertToUncertaintyComponent(um_d_m, null, option.Value));

            result.AddRange(UI_c_p.Select(x => ConvertToUncertaintyComponent(null, x, option.Value)));
            result.Add(ConvertToUncertaintyComponent(null, UI_d_nt, option.Value));

            var U1 = Math.Pow(priorReadings.Count() * um_c_m.UncertaintyValue + um_d_m.UncertaintyValue, 2);
            var U2 = previousLoads.Sum(x => Math.Pow(x.UncertaintyValue, 2));
            var U3 = 2 * U2 + Math.Pow(UI_d_nt.UncertaintyValue, 2);

            var combinedStandardUMForDiscrete = Math.Sqrt(U1 + U3); //k.10.4.1

            // Add calculated values to storage
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.ShouldSerializeEmptyElements, false, point, option.Value, (double)load);
            CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.SubstitutionComponents, result, point, option.Value, (double)load);

            return combinedStandardUMForDiscrete;
        }
    }
}
