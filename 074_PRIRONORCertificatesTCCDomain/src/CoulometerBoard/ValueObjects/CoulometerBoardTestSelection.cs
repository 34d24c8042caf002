/*
 * Holds two choices for a coulometer board test as an immutable value compared by content: whether
 * generator interface calibration runs, and whether the as-found step is skipped. Create copies
 * both flags from a candidate and reports no validation error; only a null candidate throws.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.ValueObjects
{
    public sealed class CoulometerBoardTestSelection : ValueObject
    {
        [ExcludeFromCodeCoverage]
        private CoulometerBoardTestSelection()
        {
        }

        public bool GeneratorInterfaceCalibration { get; init; }

        public bool SkipAsFound { get; init; }

        internal static Result<CoulometerBoardTestSelection, IValidationState> Create(CoulometerBoardTestSelectionCandidate candidate)
        {
            candidate.ThrowIfNull(nameof(candidate));

            return new CoulometerBoardTestSelection
            {
                GeneratorInterfaceCalibration = candidate.GeneratorInterfaceCalibration,
                SkipAsFound = candidate.SkipAsFound,
            };
        }

        [ExcludeFromCodeCoverage]
        internal static CoulometerBoardTestSelectionCandidate DefaultCandidate => new CoulometerBoardTestSelectionCandidate(
            true,
            false);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Equality compares these two flags in this order, so two separate instances holding
            // the same flags are equal.
            yield return this.GeneratorInterfaceCalibration;
            yield return this.SkipAsFound;
        }
    }
}
