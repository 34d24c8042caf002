/*
 * Builds and stores the devices-information aggregate from the current device read models. The
 * read models are wrapped in a RequiredDevicesCountCandidate, and
 * DevicesInformationAggregate.Create validates that candidate. The resulting aggregate is saved
 * with AddOrUpdateAsync. A failure at any step ends the chain and comes back as the validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;

public class CreateDevicesInformationCommandHandler : IRequestHandler<CreateDevicesInformationCommand, Result<Unit, IValidationState>>
{
    private readonly IDevicesQueryRepository _devicesRepository;
    private readonly IDevicesInformationRepository _loadedDevicesRepository;

    public CreateDevicesInformationCommandHandler(
        IDevicesQueryRepository devicesRepository,
        IDevicesInformationRepository loadedDevicesRepository)
    {

        _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
        _loadedDevicesRepository = loadedDevicesRepository.ThrowIfNull(nameof(loadedDevicesRepository));
    }

    public async Task<Result<Unit, IValidationState>> Handle(CreateDevicesInformationCommand request, CancellationToken cancellationToken)
    {
        // The request is not read, so the outcome depends only on the repositories. Check keeps
        // the aggregate after saving, but the caller gets only Unit or the first failure.
        return await ValidationStateBuilder.AsUnit(_devicesRepository.GetDeviceReadModels(cancellationToken)
            .Bind(devices => DevicesInformationAggregate.Create(new RequiredDevicesCountCandidate(devices)))
            .Check(devicesInfo => _loadedDevicesRepository.AddOrUpdateAsync(devicesInfo, cancellationToken))).ConfigureAwait(false);
    }
}
