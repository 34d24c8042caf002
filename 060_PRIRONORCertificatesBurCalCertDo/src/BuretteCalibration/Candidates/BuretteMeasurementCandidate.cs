/*
 * Pairs a measurement's index with a value that may be null.
 */
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;

public sealed record BuretteMeasurementCandidate(long Index, decimal? Value);
