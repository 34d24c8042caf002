/*
 * Handles the confirm-system command. It loads every stored system device, builds a system
 * aggregate from their burette-drive and DSens ids, and saves that aggregate. The steps are
 * chained on a Result, so a failed device load or a validation failure from SystemAggregate.Create
 * stops the chain and is returned without anything being stored.
 */
using MediatR;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;

using System.Collections.Generic;
using PRIRONOR.Certificates.DDD.Core.Domain;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Extensions;

namespace PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands
{
    public class ConfirmSystemCommandHandler : IRequestHandler<ConfirmSystemCommand, Result<Unit, IValidationState>>
    {
        private readonly ISystemDevicesRepository _devicesRepository;
        private readonly ISystemRepository _systemRepository;
        private readonly ISpecificationFactory _specificationFactory;

        public ConfirmSystemCommandHandler(
            ISystemDevicesRepository devicesRepository, 
            ISystemRepository systemRepository, 
            ISpecificationFactory specificationFactory)
        {
            _devicesRepository = devicesRepository;
            _systemRepository = systemRepository;
            _specificationFactory = specificationFactory;
        }

        public async Task<Result<Unit, IValidationState>> Handle(ConfirmSystemCommand request, CancellationToken cancellationToken)
        {
            // The dependencies are checked on each call rather than in the constructor, so a null
            // one only surfaces when a command is handled.
            _devicesRepository.ThrowIfNull("devicesRepository");
            _systemRepository.ThrowIfNull("systemRepository");
            _specificationFactory.ThrowIfNull("specificationFactory");

            // Check saves the aggregate and, if AddOrUpdateAsync fails, replaces the result with
            // that failure. AsUnit then drops the aggregate, so callers see only success or the
            // validation state.
            return await _devicesRepository
                .GetAllAsync(cancellationToken)
                .Bind(devices =>
                    CreateSystem(devices, _specificationFactory))
                .Check((confirmed) => _systemRepository.AddOrUpdateAsync(confirmed, cancellationToken))
                .AsUnit()
                .ConfigureAwait(false);
        }

        private static Result<SystemAggregate, IValidationState> CreateSystem(IReadOnlyCollection<SystemDevice> devices, ISpecificationFactory specFactory)
            => SystemAggregate.Create(new CreateSystemCandidate(devices.GetBuretteDriveIds(), devices.GetDSensIds()), specFactory);
    }
}
