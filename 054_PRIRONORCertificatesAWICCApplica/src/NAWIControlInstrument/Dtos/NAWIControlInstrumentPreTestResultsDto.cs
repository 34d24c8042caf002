/*
 * Immutable pair holding a pre-test's rounded mean value and standard deviation.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

public record class NAWIControlInstrumentPreTestResultsDto(decimal RoundedMeanValue, decimal StandardDeviation);
