/*
 * A MediatR request carrying a device-removal candidate, answered with Unit on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands
{
    public class AbandonDeviceCommand : IRequest<Result<Unit, IValidationState>>
    {
        public RemoveWeighingDeviceCandidate Device { get; init; }
    }
}
