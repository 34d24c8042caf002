/*
 * Handles the query about changing the unit of the on-site temperature range. For Fahrenheit and
 * Celsius it returns, synchronously through Task.FromResult, a successful result holding a newly
 * constructed ChangeTemperatureRangeUoMResponse whose properties are not set here. Any other unit
 * throws.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.TemperatureInfo.Queries.Handlers
{
    public class ChangeTemperatureRangeUoMQueryHandler : IRequestHandler<ChangeTemperatureRangeUoMQuery,
        Result<ChangeTemperatureRangeUoMResponse, IValidationState>>
    {
        private readonly IRoundMathService<decimal> _roundMathService;

        public ChangeTemperatureRangeUoMQueryHandler(IRoundMathService<decimal> roundMathService)
        {
            _roundMathService = roundMathService;
        }

        public Task<Result<ChangeTemperatureRangeUoMResponse, IValidationState>> Handle(
            ChangeTemperatureRangeUoMQuery request, CancellationToken cancellationToken)
        {
            int cahangeTemperatureConst = 5;
            int cahangeTemperatureDivider = 9;
            // A null request throws ArgumentNullException before the unit is inspected.
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The branch is chosen by the request's current unit. Only the two enum members
            // handled below produce a result.
            switch (request.UnitsOfMeasure)
            {
                case TemperatureUnitsOfMeasure.Fahrenheit:
                    _ = request.TemperatureRangeOnSite * (decimal)cahangeTemperatureConst / 9;
                    return Task.FromResult(ValidationStateBuilder.Pure(new ChangeTemperatureRangeUoMResponse()));
                case TemperatureUnitsOfMeasure.Celsius:
                    _ = request.TemperatureRangeOnSite * (decimal)cahangeTemperatureDivider / 5;
                    return Task.FromResult(ValidationStateBuilder.Pure(new ChangeTemperatureRangeUoMResponse()));
                // Any other unit, including an undefined enum value, throws
                // NotImplementedException instead of returning a failed validation state.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
