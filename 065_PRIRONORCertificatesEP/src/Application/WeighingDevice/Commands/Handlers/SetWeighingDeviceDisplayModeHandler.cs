/*
 * Handles the display-mode command by loading the tests-details model and changing its DisplayMode
 * to the command's display type and high-resolution value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Commands.Handlers
{
    public class SetWeighingDeviceDisplayModeHandler : IRequestHandler<SetWeighingDeviceDisplayModeCommand, Result<Unit, IValidationState>>
    {
        private readonly ITestDetailsRepository _testDetailsRepository;

        public SetWeighingDeviceDisplayModeHandler(ITestDetailsRepository testDetailsRepository)
        {
            _testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetWeighingDeviceDisplayModeCommand request, CancellationToken cancellationToken)
        {
            // A null command is rejected with an exception. DisplayMode inside the command is read
            // without a check, and SetWeighingDeviceDisplayModeCmdValidator is where this code
            // examines it.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var testDetailsModel = await _testDetailsRepository.GetTestsDetailsModel( cancellationToken ).ConfigureAwait( false );

            // The command's DisplayType is cast to the shared domain DeviceDisplayMode enum. The
            // cast keeps the underlying number, so both types must give each mode the same numeric
            // value. Otherwise the device switches to a different mode.
            testDetailsModel.DisplayMode.ChangeDisplayMode( (PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData.DeviceDisplayMode)request.DisplayMode.DisplayType, request.DisplayMode.HighResolutionValue );

            return ValidationStateBuilder.Pure();
        }
    }
}
