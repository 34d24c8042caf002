/*
 * Suggests a temperature coefficient and range from the certificate's range list. The range with
 * the largest capacity is picked, and its capacity divided by D gives a resolution. The
 * temperature coefficients service turns that resolution into a multiplier, whose coefficient and
 * suggested range form the query result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetTemperatureRange
{
    public sealed record GetTemperatureRangeQuery : IRequest<TemperatureRangeQueryResult>;
    public sealed class GetTemperatureRangeQueryHandler : IRequestHandler<GetTemperatureRangeQuery, TemperatureRangeQueryResult>
    {
        private readonly ICertificateRepository _certRepository;
        private readonly ITemperatureCoefficientsService _temperatureCoefficients;

        public GetTemperatureRangeQueryHandler(
            ICertificateRepository certRepository,
            ITemperatureCoefficientsService temperatureCoefficients)
        {
            _certRepository = certRepository ?? throw new ArgumentNullException(nameof(certRepository));
            _temperatureCoefficients = temperatureCoefficients ?? throw new ArgumentNullException(nameof(temperatureCoefficients));
        }

        public async Task<TemperatureRangeQueryResult> Handle(GetTemperatureRangeQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each Map step runs only while the Result is successful. A D of zero yields a
            // resolution of 0 instead of a division error; for example, Capacity 6000 with D 2
            // gives 3000, which is passed to GetMultiplier.
            var result = await _certRepository.GetRangeListForConveyor(1, cancellationToken)
                .Map(ranges => ranges.GetMaxCapacityRange())
                .Map(range => range.D == 0 ? 0 : range.Capacity / range.D)
                .Map(resolution => _temperatureCoefficients.GetMultiplier((double)resolution))
                .ConfigureAwait(false);

            // Reading Value assumes the chain succeeded, because Value on a failed Result throws.
            // The suggested range is rounded by the TemperatureRange rounding rule before it is
            // returned.
            return new TemperatureRangeQueryResult(Numeric.Create((decimal)result.Value.Coefficient),
                TemperatureRange.Rounding.RoundValue((decimal)result.Value.SuggestedRange));
        }
    }
}
