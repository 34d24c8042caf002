/*
 * Holds an article's status text and completion flag, plus the lane and position pairs that are
 * still incomplete.
 */
using System.Collections.Generic;

#pragma warning disable 8618

namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto
{
    public sealed class ArticleTestStatusDto
    {
        public string Status { get; set; }
        /// <summary>
        /// Starts as an empty array, so it is null only if a caller assigns null.
        /// </summary>
        public IReadOnlyCollection<(int Lane, int Position)> IncompletePositions { get; set; } = System.Array.Empty<(int Lane, int Position)>();
        public bool IsCompleted { get; set; }
    }
}
