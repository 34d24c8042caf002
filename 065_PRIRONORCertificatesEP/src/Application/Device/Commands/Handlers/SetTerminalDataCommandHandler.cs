/*
 * Handles the set-terminal command by loading the device model and replacing its terminal data.
 * The new TerminalDataModel is built from the asset number, model and serial number carried in the
 * command's Terminal.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;

namespace PRIRONOR.Certificates.EP.Application.Device.Commands.Handlers
{
    public class SetTerminalDataCommandHandler : IRequestHandler<SetTerminalDataCommand, Result<Unit, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public SetTerminalDataCommandHandler(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetTerminalDataCommand request, CancellationToken cancellationToken)
        {
            // A null command is rejected with an exception rather than a validation result.
            // Terminal itself is read without a check, and SetTerminalDataCmdValidator is where
            // this code examines it.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var deviceModel = await _deviceRepository.GetDeviceModel( cancellationToken ).ConfigureAwait( false );

            // The three values are passed by position in the order asset number, model, serial
            // number, so swapping arguments would silently mix up the fields.
            deviceModel.SetTerminal( new TerminalDataModel( request.Terminal.TerminalAssetNo, request.Terminal.TerminalModel, request.Terminal.TerminalSerialNo ) );

            return ValidationStateBuilder.Pure();
        }
    }
}
