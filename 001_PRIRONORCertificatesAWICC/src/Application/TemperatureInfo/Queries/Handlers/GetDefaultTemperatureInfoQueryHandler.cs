/*
 * Builds the default temperature form values from the stored AWICC certificate model. It reads the
 * current temperature info and wraps each value in a Lockable. The coefficient and the on-site
 * range become RangedNumeric values with a step, a minimum and a maximum, and the unit of measure
 * is passed through as stored. The result is always a successful validation state unless the
 * stored unit is unsupported.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.TemperatureInfo.Queries.Handlers
{
    public class GetDefaultTemperatureInfoQueryHandler : IRequestHandler<GetDefaultTemperatureInfoQuery,
        Result<DefaultTemperatureInfoResponse, IValidationState>>
    {
        private readonly IAwiccRepository _certificateRepository;
        private readonly IUoWManager _uowManager;

        public GetDefaultTemperatureInfoQueryHandler(IAwiccRepository certificateRepository, IUoWManager uowManager)
        {
            _certificateRepository = certificateRepository;
            _uowManager = uowManager;
        }

        public async Task<Result<DefaultTemperatureInfoResponse, IValidationState>> Handle(
            GetDefaultTemperatureInfoQuery request, CancellationToken cancellationToken)
        {
            // The unit of work only scopes the repository read and is disposed without
            // AcceptChanges.
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                var cert = await _certificateRepository.GetAwiccModel(cancellationToken).ConfigureAwait(true);
                // The coefficient is bounded 0 to 100 with a step of 0.1. The on-site range has
                // minimum 0 and step 1, and its maximum is chosen from the stored unit: 178 for
                // Fahrenheit, 99 for Celsius. Any other unit throws NotSupportedException while
                // the response is built, so no result is returned.
                return ValidationStateBuilder.Pure(new DefaultTemperatureInfoResponse
                {
                    TemperatureCoefficient = new Lockable<RangedNumeric>(new RangedNumeric(
                        cert.TemperatureInfo.TemperatureCoefficient, 1)
                    {
                        IncrementDeltaStep = 0.1m,
                        Minimum = 0m,
                        Maximum = 100
                    }),
                    TemperatureRangeOnSite =
                        new Lockable<RangedNumeric>(new RangedNumeric(cert.TemperatureInfo.TemperatureRangeOnSite, 0)
                        {
                            IncrementDeltaStep = 1,
                            Minimum = 0m,
                            Maximum = cert.TemperatureInfo.UnitsOfMeasure switch
                            {
                                TemperatureUnitsOfMeasure.Fahrenheit => 178,
                                TemperatureUnitsOfMeasure.Celsius => 99,
                                _ => throw new NotSupportedException()
                            },
                        }),
                    UnitsOfMeasure = new Lockable<TemperatureUnitsOfMeasure>(cert.TemperatureInfo.UnitsOfMeasure)
                });
            }
        }
    }
}
