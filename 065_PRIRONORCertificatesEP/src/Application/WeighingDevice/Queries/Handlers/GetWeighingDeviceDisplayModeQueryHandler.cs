/*
 * Builds the display-mode response from the stored test details and from the device's finest range
 * by capacity, whose Readability is passed to both RangedNumeric forms of the high-resolution
 * value. Test details are read before the device model. Each result wraps its value in a Lockable
 * with a flag derived from CanEdit.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Queries.Handlers
{
    public class GetWeighingDeviceDisplayModeQueryHandler : MediatR.IRequestHandler<GetWeighingDeviceDisplayModeQuery, Result<WeighingDeviceDisplayModeResponse, IValidationState>>
    {
        /// <summary>
        /// Equal to 1e-8 and passed to every RangedNumeric.Create call below.
        /// </summary>
        private const decimal HighResolutionMininum = 0.00000001m;

        private readonly ITestDetailsRepository _testDetailsRepository;
        private readonly IWeighingDeviceRepository _deviceRepository;

        public GetWeighingDeviceDisplayModeQueryHandler(ITestDetailsRepository testDetailsRepository, IWeighingDeviceRepository deviceRepository)
        {
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<WeighingDeviceDisplayModeResponse, IValidationState>> Handle(GetWeighingDeviceDisplayModeQuery request, CancellationToken cancellationToken)
        {
            var modeModel = (await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(false)).DisplayMode;
            var deviceFinestRange = (await _deviceRepository.GetDeviceModel(cancellationToken).ConfigureAwait(false)).GetDeviceFinestRangeByCapacity();

            // The display mode's flag is !CanEdit alone, while the high-resolution value's flag is
            // also set whenever the mode is not HighResolution. A stored value is wrapped
            // directly. Without one, 0 is used, the constant is also passed as the fifth argument,
            // and the sixth is set to true. Example: CanEdit true with a mode other than
            // HighResolution gives false for the mode and true for the value.
            return new WeighingDeviceDisplayModeResponse
            {
                DisplayMode = new Lockable<DeviceDisplayMode>((DeviceDisplayMode)modeModel.Mode, !modeModel.CanEdit),
                HighResolutionValue = new Lockable<RangedNumeric?>(
                    modeModel.HighResolutionValue.HasValue
                        ? RangedNumeric.Create(modeModel.HighResolutionValue.Value, HighResolutionMininum, deviceFinestRange.Readability, HighResolutionMininum, null, false, null)
                        : RangedNumeric.Create(0m, HighResolutionMininum, deviceFinestRange.Readability, HighResolutionMininum, HighResolutionMininum, true, null),
                    !modeModel.CanEdit || !DeviceDisplayMode.HighResolution.Equals(modeModel.Mode))
            };
        }
    }
}
