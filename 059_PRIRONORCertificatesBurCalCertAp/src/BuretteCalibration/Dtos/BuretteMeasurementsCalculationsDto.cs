/*
 * Carries the mean and standard deviation of burette measurements; either value can be null.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

public record BuretteMeasurementsCalculationsDto(
    decimal? Mean, 
    decimal? StandardDeviation);
