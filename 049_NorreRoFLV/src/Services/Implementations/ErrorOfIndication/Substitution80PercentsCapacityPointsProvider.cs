/*
 * Adds an error-of-indication point at 80 percent of maximum capacity when the rule applies: not a
 * threshold test, capacity above one ton and substitution enabled. Vehicle scales use the current
 * range's capacity, other instruments the device's biggest capacity. The points-dependent overload
 * avoids adding the point twice: when a mandatory point already sits at that weight, it only adds
 * a missing decreasing point to it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorreRo.FLV.Services.Implementations.ErrorOfIndication
{
    internal class Substitution80PercentsCapacityPointsProvider : IPointsDependentPointsProvider, IRuleDefinedPointsProvider
    {
        /// <summary>
        /// Compared in tons with a strict greater-than, so a capacity of exactly one ton does not
        /// qualify.
        /// </summary>
        private const double Over1TonCapacityBreakpoint = 1;
        private const double Multiplier = 0.8;

        public IEnumerable<PointDtoPair> GeneratePoints(IIncreasingDecreasingPointsArgs args, Boolean nullPair = false)
        {
            if (!IsRuleApplicable(args))
            {
                return Enumerable.Empty<PointDtoPair>();
            }
            return GeneratePointsInternal(args, nullPair);
        }

        public Boolean IsRuleApplicable(IIncreasingDecreasingPointsArgs args)
        {
            var certificate = args.Certificate;
            var isVehicleScale = certificate.Device.InstrumentType == RangeType.VehicleScale;
            var rangeIndex = args.RangePosition;
            var currentRange = certificate.Device.Ranges[rangeIndex];
            var maxCapacity = isVehicleScale ? currentRange.MaxCapacity.ActualValue : certificate.Device.GetBiggestFromMaxCapacity();

            var isMtf = certificate.InspectionData.InspectionType != TypeOfInspection.ThresholdTest;
            // The conversion only feeds this check; generated weights stay in the device unit of
            // measure.
            var isWeightOverTon = UnitConversionInstance.WeightConverter.Convert(maxCapacity, certificate.Device.UnitOfMeasure, WeightUnit.Ton) > Over1TonCapacityBreakpoint;

            var areSubstitutionRequired = args.IsSubstitutionEnabled;

            return isMtf && isWeightOverTon && areSubstitutionRequired;
        }

        private IEnumerable<PointDtoPair> GeneratePointsInternal(IIncreasingDecreasingPointsArgs args, Boolean nullPair = false)
        {
            var certificate = args.Certificate;
            var isVehicleScale = certificate.Device.InstrumentType == RangeType.VehicleScale;
            var rangeIndex = args.RangePosition;
            var currentRange = certificate.Device.Ranges[rangeIndex];
            var maxCapacity = isVehicleScale ? currentRange.MaxCapacity.ActualValue : certificate.Device.GetBiggestFromMaxCapacity();
            
            // Example: a 30000 kg capacity yields a point at 24000 kg; Position is left at its
            // default.
            var recommendedPoint = CreatePoint(maxCapacity * Multiplier);
            
            // With nullPair the pair has no decreasing point; otherwise the decreasing point
            // repeats the increasing weight.
            var recommendedPointSubstitute = nullPair ? (PointDto?)null : CreatePoint(maxCapacity * Multiplier);

            return Enumerable.Repeat(new PointDtoPair(recommendedPoint, recommendedPointSubstitute), 1);
        }

        private PointDto CreatePoint(Double weight)
        {
            return new PointDto { Weight = weight };
        }

        public IEnumerable<PointDtoPair> GeneratePoints(IEnumerable<PointDtoPair> mandatoryPoints, IIncreasingDecreasingPointsArgs args)
        {
            if (!IsRuleApplicable(args))
            {
                return Enumerable.Empty<PointDtoPair>();
            }

            var generatedPoints = GeneratePointsInternal(args, false);
            // GeneratePointsInternal yields exactly one pair, so FirstOrDefault returns it here.
            var requiredWeight = generatedPoints.FirstOrDefault().IncreasingPoint.Weight;
            // AlmostEqual lets a mandatory point near the 80 percent weight count as already
            // present.
            var instersectingPoint = mandatoryPoints.FirstOrDefault(x => x.IncreasingPoint.Weight.AlmostEqual(requiredWeight));
            if (instersectingPoint != null)
            {
                if (!instersectingPoint.DecreasingPoint.HasValue)
                {
                    return new[] { AppendDecreasingPoint(instersectingPoint) };
                }
                // A matching point that already has both directions needs nothing added, so no
                // point is returned.
                return Enumerable.Empty<PointDtoPair>();
            }

            return generatedPoints;
        }

        private PointDtoPair AppendDecreasingPoint(PointDtoPair point)
        {
            if (point.DecreasingPoint.HasValue)
            {
                return point;
            }
            // The added decreasing point copies the weight but not the Position of the increasing
            // one.
            return new PointDtoPair(point.IncreasingPoint, CreatePoint(point.IncreasingPoint.Weight));
        }
    }
}
