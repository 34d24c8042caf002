/*
 * Handles the command that stores a device's selected weight sets. It loads the device test for
 * the candidate's device id and applies the candidate to it, but only if that load succeeds.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.WeightSets.Commands.Handlers
{
    public class SetDeviceSelectedWeightSetsCommandHandler : IRequestHandler<SetDeviceSelectedWeightSetsCommand, Result<Unit, IValidationState>>
    {
        private readonly IDeviceTestsRepository _deviceTests;

        public SetDeviceSelectedWeightSetsCommandHandler(
            IDeviceTestsRepository deviceTests)
        {
            _deviceTests = deviceTests ?? throw new ArgumentNullException(nameof(deviceTests));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            SetDeviceSelectedWeightSetsCommand request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Bind passes a failed load result through unchanged, so SetWeightSets runs only on a
            // device test that was found. Its validation result then becomes the handler's result.
            return (await _deviceTests.GetDeviceTest(request.WeightSets.DeviceId, cancellationToken).ConfigureAwait(false))
                .Bind(dt => dt.SetWeightSets(request.WeightSets));
        }
    }
}
