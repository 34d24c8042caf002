using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConverterTemperatureRangeValue;

/// <summary>
/// Request to convert a temperature value based on the provided temperature unit of measure.
/// </summary>
/// <param name="tempUOM"> The temperature unit of measure. </param>
/// <param name="tempValue"> The temperature value to convert. </param>
public sealed record GetConvertedTemperatureRangeValueQuery(string tempUOM, decimal tempValue) : IRequest<decimal>;
