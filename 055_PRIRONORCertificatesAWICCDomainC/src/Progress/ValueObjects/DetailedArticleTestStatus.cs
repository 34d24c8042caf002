/*
 * Pairs an article test status with the conveyor and position pairs still incomplete, as an
 * immutable value object. Both Create overloads go through the private constructor, which rejects
 * a null status. The list overload copies its input with ToArray, so later changes to the caller's
 * collection do not show here, and a null list becomes empty. Equality follows Status, then each
 * position in stored order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects
{
	/// <summary>
	/// Represents if an article has no data, or has a complete/incomplete data recording set
	/// </summary>
	public sealed class DetailedArticleTestStatus
		: ValueObject
	{
		public ArticleTestStatus Status { get; }
		/// <summary>
		/// List of incomplete positions (by index order)
		/// </summary>
		public IReadOnlyCollection<(int conveyor, int position)> IncompletePositions { get; }

		private DetailedArticleTestStatus(
			ArticleTestStatus status,
			IReadOnlyCollection<(int conveyor, int position)> incompletePositions)
		{
			Status = status ?? throw new ArgumentNullException(nameof(status));
			IncompletePositions = incompletePositions ?? Array.Empty<(int conveyor, int position)>();
		}

		public static DetailedArticleTestStatus Create(
			ArticleTestStatus status,
			IReadOnlyCollection<(int conveyor, int position)> incompletePositions)
		{
			return new DetailedArticleTestStatus(
				status,
				incompletePositions?.ToArray()
				);
		}

		public static DetailedArticleTestStatus Create(
			ArticleTestStatus status)
		{
			return new DetailedArticleTestStatus(
				status,
				Array.Empty<(int conveyor, int position)>()
				);
		}

		protected override IEnumerable<object> GetEqualityComponents()
		{
			// Positions are yielded in order, so with the same status, [(1,2),(1,3)] and
			// [(1,3),(1,2)] are not equal.
			yield return Status;
			foreach (var position in IncompletePositions)
				yield return position;
		}
	}
}
