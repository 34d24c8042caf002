/*
 * Finds the weighing range that follows a given one. The handler returns a successful null result
 * when the query names neither a range nor a value, or when the display mode is integer. Otherwise
 * it loads the device model, settles the starting range and maps the range after it to a DTO.
 */
using System;
using System.Threading.Tasks;

using MediatR;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.TypeMapping;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Queries.Handlers
{
    public class GetNextRangeQueryHandler : IRequestHandler<GetNextRangeQuery, Result<WeighingRangeDto, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestDetailsRepository _testDetailsRepository;
        private readonly ITypeMapper _mapper;

        public GetNextRangeQueryHandler(IWeighingDeviceRepository deviceRepository,
                                        ITestDetailsRepository testDetailsRepository,
                                        ITypeMapper mapper)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<WeighingRangeDto, IValidationState>> Handle(GetNextRangeQuery request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A range id or a value is needed to pick a starting range. With neither, the result
            // is a success holding null, not a validation failure.
            if (request.RangeId == null && !request.Value.HasValue)
            {
                return ValidationStateBuilder.Pure<WeighingRangeDto>(null);
            }

            var testDetails = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken)
                                                          .ConfigureAwait(false);

            // The stored display mode is cast to DeviceDisplayMode. In integer mode the query is
            // answered with null before the device model is loaded.
            if ((DeviceDisplayMode)testDetails.DisplayMode.Mode == DeviceDisplayMode.Integer)
            {
                return ValidationStateBuilder.Pure<WeighingRangeDto>(null);
            }

            var model = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);

            // An explicit range id takes priority. Without one, the range holding the value is
            // used, or the coarsest range by capacity when no range is found for that value.
            var range = request.RangeId == null
                      ? model.TryFindRangeForValue(request.Value.Value) ?? model.GetDeviceCoarsestRangeByCapacity()
                      : model.FindRange(request.RangeId);

            var nextRange = model.TryFindNextRange(range);

            return _mapper.Map<WeighingDeviceRangeModel, WeighingRangeDto>(nextRange);
        }
    }
}
