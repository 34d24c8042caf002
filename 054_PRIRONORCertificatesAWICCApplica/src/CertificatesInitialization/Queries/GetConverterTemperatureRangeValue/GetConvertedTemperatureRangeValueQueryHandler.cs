/*
 * Answers a MediatR query by passing its unit of measure and value to
 * TemperatureRange.ConvertTemperatureValue and returning the decimal as an already completed task.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConverterTemperatureRangeValue
{
    public class GetConvertedTemperatureRangeValueQueryHandler: IRequestHandler<GetConvertedTemperatureRangeValueQuery, decimal>
    {
        public Task<decimal> Handle(GetConvertedTemperatureRangeValueQuery request, CancellationToken cancellationToken)
        {
            // Fails fast on a null request, before its fields are read.
            if (request == null) throw new ArgumentNullException(nameof(request));

            return Task.FromResult(TemperatureRange.ConvertTemperatureValue(request.tempUOM, request.tempValue));
        }
    }
}
