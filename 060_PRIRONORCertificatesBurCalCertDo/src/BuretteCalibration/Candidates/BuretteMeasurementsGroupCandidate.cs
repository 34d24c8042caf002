/*
 * Wraps only an id candidate for a measurements group, so two instances are equal exactly when
 * their id candidates are equal.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;

public record BuretteMeasurementsGroupCandidate(BuretteMeasurementsGroupIdCandidate IdCandidate);
