/*
 * Resolves clashes between generated points and substitution points by replacing each clashing
 * generated point with one at a new weight. A first pass moves a clash halfway up towards the next
 * heavier generated point; a second pass moves any clash still left halfway down towards the
 * preceding substitution. Replacements keep the list slot and positions of the point they replace,
 * with weights rounded to device readability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.Services.Implementations.DuplicationRules
{
	internal class SubstitutionPointsDeduplicationRule : IPointsDependentDeduplicationRule
	{
		public IEnumerable<PointDtoPair> Deduplicate(IEnumerable<PointDtoPair> collection, 
			IEnumerable<PointDtoPair> dependingCollection,
			IIncreasingDecreasingPointsArgs pointsArgs)
		{
			// The second pass runs on the first pass's output, so it only sees clashes the first
			// pass could not move.
			return DeduplicateMatchingSubstitutions(DeduplicatePoints(collection, dependingCollection, pointsArgs), dependingCollection, pointsArgs);
		}

		private static IEnumerable<PointDtoPair> DeduplicateMatchingSubstitutions(IEnumerable<PointDtoPair> previousDeduplications, IEnumerable<PointDtoPair> substitutionPoints, IIncreasingDecreasingPointsArgs pointsArgs)
		{
			var duplications = GetCollectionsDuplications(previousDeduplications, substitutionPoints);

			if (!duplications.Any())
			{
				return previousDeduplications;
			}

			var result = previousDeduplications.ToList();

			var substitutions = substitutionPoints.ToList();

			foreach (var (duplicate, substitutionPoint) in duplications)
			{
				var indexOfPoint = result.IndexOf(duplicate);
				var indexOfSubstitution = substitutions.IndexOf(substitutionPoint);

				if (indexOfSubstitution == -1)
				{
					continue;
				}

				// The first substitution has no lower neighbour to average with, and the last
				// point in the result is left alone, so these clashes stay as they are.
				if (indexOfSubstitution < 1 || substitutions.Count == 1)
				{
					continue;
				}

				if (indexOfPoint == result.Count - 1)
				{
					continue;
				}


				var upperWeight = substitutions[indexOfSubstitution].IncreasingPoint.Weight;
				var lowerWeight = substitutions[indexOfSubstitution - 1].IncreasingPoint.Weight;
				// Example: substitutions at 500 and 1000 with a clash at 1000 give (1000 - 500) /
				// 2 + 500 = 750 before rounding.
				var replacementWeight = (upperWeight - lowerWeight) / 2 + lowerWeight;

				var replacement = CreateReplacementPoint(replacementWeight, duplicate, pointsArgs);
				result.Insert(indexOfPoint, replacement);
				result.Remove(duplicate);
			}

			return result;
		}

		private static IEnumerable<PointDtoPair> DeduplicatePoints(IEnumerable<PointDtoPair> generatedPoints, 
			IEnumerable<PointDtoPair> substitutions,
			IIncreasingDecreasingPointsArgs pointsArgs)
		{
			var duplications = GetCollectionsDuplications(generatedPoints, substitutions);

			if (!duplications.Any())
			{
				return generatedPoints;
			}

			var result = generatedPoints.ToList();

			var orderedPoints = generatedPoints.OrderBy(x => x.IncreasingPoint.Weight).ToList();
			foreach (var duplication in duplications)
			{
				(var duplicatedPoint, _) = duplication;

				// Heavier means strictly heavier, measured on the original weights, so a clash at
				// the heaviest weight is skipped here and left for the second pass.
				var firstNotDuplicatedPoint = orderedPoints.FirstOrDefault(x => x.IncreasingPoint.Weight > duplicatedPoint.IncreasingPoint.Weight);
				if (firstNotDuplicatedPoint == null)
				{
					continue;
				}

				// Example: a clash at 1000 with the next heavier point at 2000 gives (2000 - 1000)
				// / 2 + 1000 = 1500 before rounding.
				var replacementWeight = ((firstNotDuplicatedPoint.IncreasingPoint.Weight - duplicatedPoint.IncreasingPoint.Weight) / 2) + duplicatedPoint.IncreasingPoint.Weight;

				var replacement = CreateReplacementPoint(replacementWeight, duplicatedPoint, pointsArgs);

				var duplicatedIndex = result.IndexOf(duplicatedPoint);
				if (duplicatedIndex == -1)
				{
					continue;
				}
				
				result.Insert(duplicatedIndex, replacement);
				result.Remove(duplicatedPoint);
			}

			return result;
		}

		private static IEnumerable<(PointDtoPair First, PointDtoPair Second)> GetCollectionsDuplications(
			IEnumerable<PointDtoPair> first, 
			IEnumerable<PointDtoPair> second)
		{
			// Join pairs every match, so one point matching two substitutions appears twice; the
			// query is lazy and reruns on each enumeration.
			return first.Join(second,
				firstPoint => firstPoint,
				secondPoint => secondPoint,
				(firstPoint, secondPoint) => (firstPoint, secondPoint),
				new PointDtoPairSamePair());
		}

		private static PointDtoPair CreateReplacementPoint(double replacementWeight, PointDtoPair duplicatedPoint, IIncreasingDecreasingPointsArgs pointsArgs)
		{
			var divider = pointsArgs.Certificate.Device.GetReadability(replacementWeight);
			replacementWeight = replacementWeight.RoundToNearest(divider);

			var increase = new PointDto { Weight = replacementWeight, Position = duplicatedPoint.IncreasingPoint.Position };
			PointDto? decrease = duplicatedPoint.DecreasingPoint.HasValue ? new PointDto { Weight = replacementWeight, Position = duplicatedPoint.DecreasingPoint.Value.Position } : (PointDto?)null;

			var replacement = new PointDtoPair(increase, decrease);
			return replacement;
		}
	}
}
