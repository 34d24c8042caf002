/*
 * Gives the allowed eccentricity test load range for the current weighing device. The device's
 * maximum capacity is the upper bound and 5 % of it is the lower bound. The device model comes
 * from the device repository, and no field of the query is read.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Domain.General;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries.Handlers
{
    public class GetEccentricityTestLoadRangeQueryHandler : IRequestHandler<GetEccentricityTestLoadRangeQuery, Result<TestLoadRangeDto, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        public GetEccentricityTestLoadRangeQueryHandler(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<TestLoadRangeDto, IValidationState>> Handle(GetEccentricityTestLoadRangeQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            var device = await _deviceRepository.GetDeviceModel(cancellationToken)
                .ConfigureAwait(false);
            // The capacity is converted to decimal first so that the multiplication by 0.05M is
            // done in decimal arithmetic.
            var capacity = (decimal)device.GetDeviceMaxCapacity();
            // Example: a capacity of 600 gives a minimum of 600 × 0.05 = 30, so the range runs
            // from 30 to 600.
            decimal minimum = capacity * 0.05M;
            var range = new TestLoadRangeDto
            {
                Minimum = minimum,
                Maximum = capacity
            };
            // The DTO converts implicitly into a successful result.
            return range;
        }
    }
}
