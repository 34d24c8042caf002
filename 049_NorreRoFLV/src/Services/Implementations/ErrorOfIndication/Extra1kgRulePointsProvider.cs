/*
 * Adds an extra test point at 1 kg, expressed in the device's own unit, to error-of-indication
 * tests. It does this only for modification certificates, or import certificates prepared for
 * import, whose device usage includes Initial and whose relevant max capacity is above 1 kg. The
 * constructor converts the 1 kg value once, and every generated point and equality check uses that
 * converted weight. Both GeneratePoints overloads first check IsRuleApplicable. The
 * mandatory-points overload then matches an existing point at that weight before creating a new
 * one.
 */
using NorreRo.FLV.Services.Implementations.ErrorOfIndication;
using System;
using System.Collections.Generic;
using System.Linq;
using static PRIRONOR.Certificates.Common.Utils.Extensions;
using static PRIRONOR.Certificates.Common.Utils.UnitConversionInstance;
using static PRIRONOR.Certificates.FLV.Models.TypeOfInspection;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.Services.Implementations.ErrorOfIndication
{
    internal class Extra1kgRulePointsProvider
        : IRuleDefinedPointsProvider, IPointsDependentPointsProvider, IProviderPointsEqualityComparer<double>
    {
        #region Contructor
        private const double Over1kgMaxCapBreakpoint = 1.0;
        private const double Extra1kgRulePointValue = 1.0;
        internal double Rule1kgPointConvertedWeight { get; }

        public Extra1kgRulePointsProvider(IFLVCertificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            // Converting here keeps the rule point in the device unit. For example, a device
            // measured in g gets 1000.
            Rule1kgPointConvertedWeight = WeightConverter.Convert(Extra1kgRulePointValue, WeightUnit.kg, certificate.Device.UnitOfMeasure);
        }
        #endregion

        public bool IsRuleApplicable(IIncreasingDecreasingPointsArgs args)
        {
            var cert = args.Certificate;
            if (cert.InspectionData.InspectionType == TypeOfInspection.Modification
                || (cert.InspectionData.InspectionType == TypeOfInspection.Import && cert.IsPreparedForImport))
            {
                // A single-range device uses the capacity at RangePosition + 1, because the args
                // carry a zero-based position. Other instrument types use their biggest max
                // capacity. The comparison is made in kg and is strict, so a device of exactly 1
                // kg does not qualify.
                if (cert.DeviceUseRun.Usage.HasFlag(PRIRONOR.Certificates.FLV.Models.DeviceUsages.Initial))
                    return WeightConverter.Convert(cert.Device.InstrumentType == PRIRONOR.Certificates.Common.Models.RangeType.Single
                        ? cert.Device.GetMaxCapacity(args.RangePosition + 1)
                        : cert.Device.GetBiggestFromMaxCapacity(), cert.Device.UnitOfMeasure, WeightUnit.kg) > Over1kgMaxCapBreakpoint;
            }
            return false;
        }

        /// <summary>
        /// Generates points by rule
        /// </summary>
        /// <param name="args">Rule arguments</param>
        /// <param name="nullPair">Determines whether to generate only increasing point or pair of points</param>
        /// <returns>point sequence</returns>
        public IEnumerable<PointDtoPair> GeneratePoints(IIncreasingDecreasingPointsArgs args, bool nullPair = false)
        {
            if (!IsRuleApplicable(args))
                return Enumerable.Empty<PointDtoPair>();
            return GeneratePointsInternal(nullPair);
        }

        public IEnumerable<PointDtoPair> GeneratePoints(IEnumerable<PointDtoPair> mandatoryPoints, IIncreasingDecreasingPointsArgs args)
        {
            if (!IsRuleApplicable(args))
                return Enumerable.Empty<PointDtoPair>();

            // AlmostEqual tolerance lets a mandatory point at, say, 999.9999 g match the converted
            // 1000 g.
            var p = mandatoryPoints.FirstOrDefault(x => IsEqualToPoints(x.IncreasingPoint.Weight));
            // If an increasing point at the rule weight already exists, its missing decreasing
            // point is added. If the pair is already complete, nothing extra is produced.
            if (p != null)
                if (p.DecreasingPoint == null)
                    return Enumerable.Repeat(AppendDecreasingPoint(p), 1);
                else
                    return Enumerable.Empty<PointDtoPair>();

            // When no mandatory point matches, passing true yields an increasing point only, with
            // the decreasing side left null.
            return GeneratePointsInternal(true);
        }

        private IEnumerable<PointDtoPair> GeneratePointsInternal(bool nullPair)
        {
            var pt = CreatePoint();
            // With nullPair set, the decreasing side stays null. Otherwise it gets a separate
            // PointDto of the same weight.
            var point = nullPair ? (PointDto?)null : CreatePoint();
            return Enumerable.Repeat(new PointDtoPair(pt, point), 1);
        }

        private PointDto CreatePoint() => new PointDto { Weight = Rule1kgPointConvertedWeight };

        private PointDtoPair AppendDecreasingPoint(PointDtoPair point)
        {
            // An existing decreasing point is kept unchanged rather than replaced.
            if (point.DecreasingPoint != null)
                return point;
            return new PointDtoPair(point.IncreasingPoint, CreatePoint());
        }

        public bool IsEqualToPoints(double value) => value.AlmostEqual(Rule1kgPointConvertedWeight);
    }
}
