/*
 * Stores system devices keyed by ComponentId on top of a keyed aggregate base, which receives the
 * collection repository and a temporary storage retrieval service. A lookup by numeric device id
 * scans the full device list from GetAllAsync. A lookup by Guid first turns the Guid into a
 * ComponentId and then calls the base lookup, so a Guid that fails to convert yields a failed
 * Result and the base is never called. SetDevices replaces the stored set by clearing the
 * collection and then adding every device concurrently.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
using PRIRONOR.Certificates.TCC.Infrastructure.Common.Repositories;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Repositories
{
    public sealed class DevicesRepository : KeyedAggregateRepository<ComponentId, SystemDevice>,
        ISystemDevicesRepository
    {
        private readonly IAggregateCollectionRepository<ComponentId, SystemDevice> _repository;

        public DevicesRepository(IAggregateCollectionRepository<ComponentId, SystemDevice> repository,
            ITemporaryStorageRetrieveService<ReadOnlyCollection<SystemDevice>> temporaryStorage)
            : base(repository, temporaryStorage)
        {
            // Kept in a field of its own so SetDevices can clear the whole underlying collection
            // before re-adding devices.
            _repository = repository.ThrowIfNull(nameof(repository));
        }

        public Task<Result<SystemDevice, IValidationState>> GetAsync(long deviceId,
            CancellationToken cancellationToken)
        {
            // Map runs only on a successful list, and FirstOrDefault gives null when no device has
            // this DeviceId, so a missing device comes back as a success holding null.
            return GetAllAsync(cancellationToken)
                .Map(devices => devices.FirstOrDefault(d => d.DeviceId.Value == deviceId));
        }

        public Task<Result<SystemDevice, IValidationState>> GetAsync(Guid id,
            CancellationToken cancellationToken)
        {
            return ComponentId.Create(id)
                .Bind(titratorId => base.GetAsync(titratorId, cancellationToken));
        }

        public Task<Result<SystemDevice, IValidationState>> TryGetAsync(Guid id,
            CancellationToken cancellationToken)
        {
            return ComponentId.Create(id)
                .Bind(titratorId => base.TryGetAsync(titratorId, cancellationToken));
        }

        public async Task<Result<Unit, IValidationState>> SetDevices(IReadOnlyCollection<SystemDevice> devices,
            CancellationToken cancellationToken)
        {
            // The clear is awaited before any add starts, so the new devices are not wiped by it;
            // its own result is not checked.
            await _repository.RemoveAllFromRepository(cancellationToken).ConfigureAwait(false);

            // Task.WhenAll starts every AddOrUpdateAsync at once and gathers all their results,
            // which are folded into one validation state returned as a unit result.
            return ValidationStateBuilder.AsUnit(ValidationStateBuilder.Aggregate(
                await Task.WhenAll(devices
                        .Select(d => AddOrUpdateAsync(d, cancellationToken)))
                    .ConfigureAwait(false)));
        }
    }
}
