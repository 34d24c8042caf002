/*
 * Carries optional as-found and as-left timestamps; either may be null.
 */
using System.Diagnostics.CodeAnalysis;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;

public record CalibrationDatesCandidate(DateTimeOffset? AsFound, DateTimeOffset? AsLeft);
