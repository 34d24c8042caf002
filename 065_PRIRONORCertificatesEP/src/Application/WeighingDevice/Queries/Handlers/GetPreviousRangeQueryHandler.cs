/*
 * Finds the weighing range that comes before a current range of the device and maps it to a
 * WeighingRangeDto. The current range is resolved from the request's RangeId or, failing that,
 * from its Value. Test details are loaded first because high-resolution display mode ends the
 * query before the device model is fetched. The same early return is used when the request has
 * neither an id nor a value.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Queries.Handlers
{
    public class GetPreviousRangeQueryHandler : IRequestHandler<GetPreviousRangeQuery, Result<WeighingRangeDto, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;
        private readonly ITestDetailsRepository _testDetailsRepository;
        private readonly ITypeMapper _mapper;

        public GetPreviousRangeQueryHandler(
            IWeighingDeviceRepository deviceRepository,
            ITestDetailsRepository testDetailsRepository,
            ITypeMapper mapper)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Result<WeighingRangeDto, IValidationState>> Handle(GetPreviousRangeQuery request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Neither key is set, so no current range can be resolved, and nothing is loaded.
            if (request.RangeId == null && request.Value == null)
                return ValidationStateBuilder.Pure<WeighingRangeDto>();

            var testDetailsModel = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false);
            // In high-resolution display mode no previous range is looked up.
            if (DeviceDisplayMode.HighResolution.Equals(testDetailsModel.DisplayMode.Mode))
                return ValidationStateBuilder.Pure<WeighingRangeDto>();

            var wd = await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false);
            // RangeId wins when both are given. A value that fits no range falls back to the
            // coarsest range by capacity, so a value outside every range still yields a starting
            // point.
            WeighingDeviceRangeModel currentRange = request.RangeId != null
                ? wd.FindRange(request.RangeId)
                : wd.TryFindRangeForValue(request.Value.Value) ?? wd.GetDeviceCoarsestRangeByCapacity();

            var result = wd.TryFindPreviousRange(currentRange);

            return _mapper.Map<WeighingDeviceRangeModel, WeighingRangeDto>(result);
        }
    }
}
