/*
 * Checks whether the error-of-indication curves stay inside the permissible-error band once that
 * band is moved to start at the tare point. Increasing and decreasing readings become (weight
 * applied, error) polylines, and their MPE values become stepped upper (+MPE) and lower (−MPE)
 * band lines. The band is translated by the point where the increasing curve reaches the tare
 * value. Every curve segment is then intersected with every band segment. All data is read through
 * the ITareSimulatorData passed to the constructor, so each Perform call sees the current
 * readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rationals;
using NorreRo.Core.Common;
using FluentValidation;
using ISFS.WPF.Core;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Calculations.Polynomials.Linear;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests.ErrorOfIndication
{
    public class TareSimulatorTest
    {
        private readonly ITareSimulatorData _tareSimulatorData;

        public TareSimulatorTest(ITareSimulatorData tareSimulatorData)
        {
            _tareSimulatorData = tareSimulatorData;
        }

        /// <summary>
        /// Returns true only when a shift point exists and neither curve crosses either shifted
        /// band line; a missing shift point yields false rather than a pass.
        /// </summary>
        public bool Perform()
        {
            var increasingPointsPart = IncreasingPoints.ToList();

            var decreasingPointsPart = DecreasingPoints.ToList();

            // The upper line comes from the increasing readings and the lower line from the
            // decreasing readings, each ordered by weight.
            var tunnelPointsUpperPart = CalculateIncreasingTunnelPoints();

            var tunnelPointsLowerPart = CalculateDecreasingTunnelPoints();

            var shiftPoint = CalculateShiftPoint(increasingPointsPart);

            if (!shiftPoint.HasValue)
            {
                return false;
            }

            // Both band lines move by the same offset, so the band keeps its shape and its origin
            // lands on the increasing curve at the tare value.
            var shiftedUpperTunnelPointsList = CalculateShiftedTunnelPoints(tunnelPointsUpperPart, shiftPoint.Value)?.ToList();

            var shiftedLowerTunnelPointsList = CalculateShiftedTunnelPoints(tunnelPointsLowerPart, shiftPoint.Value)?.ToList();

            if (shiftedUpperTunnelPointsList == null || shiftedLowerTunnelPointsList == null)
            {
                return false;
            }
            // Short-circuits on the first pair that reports a crossing.
            return !PointsCrossingWithTunnel(increasingPointsPart, shiftedUpperTunnelPointsList) &&
                   !PointsCrossingWithTunnel(increasingPointsPart, shiftedLowerTunnelPointsList) &&
                   !PointsCrossingWithTunnel(decreasingPointsPart, shiftedUpperTunnelPointsList) &&
                   !PointsCrossingWithTunnel(decreasingPointsPart, shiftedLowerTunnelPointsList);
        }

        /// <summary>
        /// Tests every curve segment against every band segment, so the cost is proportional to the
        /// product of the segment counts; a list with fewer than two points has no segments and
        /// gives false.
        /// </summary>
        private bool PointsCrossingWithTunnel(List<Point> increasingPoints, List<Point> tunnel)
        {
            for (var i = 0; i < increasingPoints.Count-1; i++)
            {
                for (var j = 0; j < tunnel.Count-1; j++)
                {


                    var incSegment = new LineSegment(increasingPoints[i], increasingPoints[i + 1]);
                    var tunnelSegment = new LineSegment(tunnel[j], tunnel[j + 1]);
                    if (!incSegment.CrossesWith(tunnelSegment))
                        continue;
                    Point? cross = null;
                    // Segments that pass CrossesWith but yield no single intersection point are
                    // not counted as crossings.
                    Calc.TryGetCrossPoint(incSegment.ToStandardLinearForm(), tunnelSegment.ToStandardLinearForm(), out cross);
                    if (!cross.HasValue)
                        continue;
                    // A crossing that lands exactly on the joint of two band segments is skipped
                    // at the end of the first, because the next segment starts at that point and
                    // reports it.
                    if (j + 2 < tunnel.Count)
                    {
                        var nextTunnelSegment = new LineSegment(tunnel[j + 1], tunnel[j + 2]);
                        if (IsCommonPointForTwoTunnelSegments(tunnelSegment, nextTunnelSegment, cross.Value))
                            continue;
                    }

                    // A crossing exactly at the end of a curve segment is skipped, since the next
                    // curve segment starts there; on the last curve segment such a touching point
                    // is not reported at all.
                    if (cross.Value.x.Equals(incSegment.end.x) && cross.Value.y.Equals(incSegment.end.y))
                        continue;
                    return true;
                }
            }
            return false;
        }

        private bool IsCommonPointForTwoTunnelSegments(LineSegment lineSegment1, LineSegment lineSegment2, Point crossPoint)
        {
            // Point comparison uses exact Rational equality, so only an intersection landing
            // precisely on the shared vertex matches.
            return crossPoint.x.Equals(lineSegment1.end.x) && crossPoint.y.Equals(lineSegment1.end.y) &&
                   crossPoint.x.Equals(lineSegment2.start.x) && crossPoint.y.Equals(lineSegment2.start.y);
        }

        private IEnumerable<Point> CalculateShiftedTunnelPoints(IEnumerable<Point> tunnelPoints, Point shift)
        {
            return tunnelPoints.Select(tunnelPoint => new Point(tunnelPoint.x + shift.x, tunnelPoint.y + shift.y));
        }

        /// <summary>
        /// Finds the first reading segment whose right end lies beyond the tare value and
        /// intersects it with the line built from TareValue; readings at or below the tare are
        /// skipped, and null is returned when no segment qualifies or none yields a point.
        /// </summary>
        private Point? CalculateShiftPoint(List<Point> readingPoints)
        {
            Point? cross = null;
            for (var i = 1; i < readingPoints.Count; i++)
            {
                if (readingPoints[i].x <= TareValue) continue;
                var readingSegment = new LineSegment {start = readingPoints[i - 1], end = readingPoints[i]};
                var tareValuePoint = new LinearEquationStandardForm(1,0, TareValue);
                var readingLinear = readingSegment.ToStandardLinearForm();
                // The out parameter overwrites cross on each attempt, so a failed later attempt
                // cannot leave an earlier result behind.
                Calc.TryGetCrossPoint(readingLinear, tareValuePoint, out cross);
                if (cross != null)
                {
                    break;
                }
            }
            return cross;
        }

        /// <summary>
        /// Every reading must have WeighError set; Nullable.Value throws InvalidOperationException
        /// otherwise.
        /// </summary>
        private IEnumerable<Point> IncreasingPoints => _tareSimulatorData.IncreasingReadings
            .OrderBy(r => r.WeightApplied).Select(r => MakePoint(r.WeightApplied, r.WeighError.Value));

        private IEnumerable<Point> DecreasingPoints => _tareSimulatorData.DecreasingReadings
            .OrderBy(r => r.WeightApplied).Select(r => MakePoint(r.WeightApplied, r.WeighError.Value));

        /// <summary>
        /// Builds a step line by inserting a corner wherever MPE changes, e.g.
        /// (0,0.5),(500,0.5),(2000,1) becomes (0,0.5),(500,0.5),(500,1),(2000,1), so the band jumps
        /// vertically at the earlier weight.
        /// </summary>
        private IEnumerable<Point> CalculateIncreasingTunnelPoints()
        {
            var increasingTunnelPoints =
                _tareSimulatorData.IncreasingReadings.OrderBy(r => r.WeightApplied).Select(r => MakePoint(r.WeightApplied, r.MPE)).ToList();
            for (var i = 0; i < increasingTunnelPoints.Count() - 1; i++)
            {
                if (increasingTunnelPoints[i].y == increasingTunnelPoints[i + 1].y) continue;
                var tempPoint = new Point(increasingTunnelPoints[i].x, increasingTunnelPoints[i + 1].y);
                increasingTunnelPoints.Insert(i + 1, tempPoint);
                // Skips the corner just inserted; the loop bound is re-read each pass, so the
                // growing list is walked to its end.
                i++;
            }
            return increasingTunnelPoints;
        }

        private IEnumerable<Point> CalculateDecreasingTunnelPoints()
        {
            var decreasingTunnelPoints =
                _tareSimulatorData.DecreasingReadings.OrderBy(r => r.WeightApplied).Select(r => MakePoint(r.WeightApplied, -r.MPE)).ToList();
            for (var i = 0; i < decreasingTunnelPoints.Count()-1; i++)
            {
                if (decreasingTunnelPoints[i].y == decreasingTunnelPoints[i + 1].y) continue;
                var tempPoint = new Point(decreasingTunnelPoints[i].x, decreasingTunnelPoints[i + 1].y);
                decreasingTunnelPoints.Insert(i + 1, tempPoint);
                i++;
            }
            return decreasingTunnelPoints;
        }

        /// <summary>
        /// A missing tare value is treated as zero, so the shift point is then taken at the first
        /// reading beyond zero weight.
        /// </summary>
        private Rational TareValue => _tareSimulatorData.TareValue.HasValue ? Rational.Approximate(_tareSimulatorData.TareValue.Value,0) : Rational.Zero;

        private Point MakePoint(double x, double y)
        {
            return new Point {x = Rational.Approximate(x, 0), y = Rational.Approximate(y, 0)};
        }
    }
}
