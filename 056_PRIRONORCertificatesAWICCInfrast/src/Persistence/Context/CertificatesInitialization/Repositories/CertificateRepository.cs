/*
 * Stores and reads the certificate aggregate. The class extends the generic data repository base
 * over the certificate and its data model, and serves several repository interfaces from it.
 * Saving goes through the base and sends the domain events the certificate raised only when the
 * save succeeds. Every read takes part of the aggregate, either a single value through
 * GetPropertyValueAsync or a read model through GetReadModelAsync, and passes the outcome on as a
 * Result. Two getters unwrap that Result instead. The conveyor header getter builds its read model
 * by hand from the device and the chosen conveyor's ranges.
 */
using System.Threading;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CertificatesInitialization.Repositories;
using System;
using System.Linq;
using System.Threading.Tasks;
using Certificate = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates.InitialCertificate;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;
using CertificateStageTransition = NorreRo.Common.Domain.Common.ValueObjects.CertificateStageTransition;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CertificatesInitialization.Repositories
{
    /// <summary>
    /// One instance serves four interfaces. The getters pass only a selector and the token to the
    /// base, so none of them takes a certificate identifier.
    /// </summary>
    internal class CertificateRepository
        : AwiccDataRepositoryBase<Certificate, CertificateDataModel>,
            ICertificateRepository,
        ICertificateReadModelRepository,
        IWeighingDeviceConfigurationRepository,
        ICertificateConfigurationRepository
    {
        /// <summary>
        /// Used only after a successful save, to send the certificate's domain events.
        /// </summary>
        private readonly IDomainEventDispatcher _domainEventDispatcher;

        public CertificateRepository(
            IDomainEventDispatcher domainEventDispatcher,
            IAwiccRepositoryFactory<Certificate, CertificateDataModel> repositoryFactory
            )
            : base(repositoryFactory)
        {
            // Rejects a null dispatcher at construction, so AddOrUpdateAsync can dispatch without
            // checking it.
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        /// <summary>
        /// Saves the certificate, then dispatches the events it raised (skip as found selected,
        /// configured speed units changed); they are cleared first, so a handler that saves the
        /// same certificate does not send them again.
        /// </summary>
        public override async Task<Result<Unit, IValidationState>> AddOrUpdateAsync(Certificate entity,
            CancellationToken cancellationToken, bool updateStorage = true, bool waitForStorage = false)
        {
            // Null is rejected before the base is called, because the event step below reads the
            // entity's events.
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            // Tap runs the event step only when the base save returns success. On failure the
            // Result is returned unchanged and the events stay on the entity.
            return await base.AddOrUpdateAsync(entity, cancellationToken, updateStorage, waitForStorage)
                .Tap(() =>
                {
                    // ToList takes a snapshot first, so clearing the entity's events does not
                    // change the set being dispatched.
                    var events = entity.DomainEvents.ToList();
                    entity.ClearDomainEvents();
                    events.ForEach(ev => _domainEventDispatcher.Dispatch(ev));
                })
                .ConfigureAwait(false);
        }

        public async Task<Result<string, IValidationState>> GetCurrentStage(
            CancellationToken cancellationToken)
        {
            // Takes the current stage's name. A failed read from the base comes back as the failed
            // Result.
            return await GetPropertyValueAsync(
                    c => c.Stages.Current.Name,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<bool, IValidationState>> GetSkipAsFound(
            CancellationToken cancellationToken)
        {

            return await GetPropertyValueAsync(
                    c => c.Device.SkipAsFound,
                    cancellationToken)
                    .ConfigureAwait(false);
        }
   
        public async Task<Result<string, IValidationState>> GetInternalMemo(
            CancellationToken cancellationToken)
        {

            return await GetPropertyValueAsync(
                    c => c.InternalMemo.Text,
                    cancellationToken)
                    .ConfigureAwait(false);
        }
	

		public async Task<Result<string, IValidationState>> GetNextStage(
            CancellationToken cancellationToken)
        {
            // PeekAdvance only looks at the forward transition. When there is none, Match yields
            // string.Empty, so the caller gets a successful Result rather than a failure.
            return await GetPropertyValueAsync(
                    c =>
                        c.PeekAdvance(CertificateStageTransition.Forward)
                            .Match(
                                some => some.Name,
                                () => string.Empty),
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<long, IValidationState>> GetDeviceId(
            CancellationToken cancellationToken)
        {
            // The device identifier's value is cast to long for the caller.
            return await GetPropertyValueAsync(
                    c => (long)c.Device.Id.Value,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<RangeList, IValidationState>> GetRangeListForConveyor(int conveyorNumber,
            CancellationToken cancellationToken)
        {
            // Takes the first conveyor whose Number equals conveyorNumber, so with duplicate
            // numbers the earliest in the device's list wins.
            return await GetPropertyValueAsync(
                    c => c.Device.Conveyors.FirstOrDefault(d => d.Number == conveyorNumber).Ranges,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<CertificateReadModel, IValidationState>> GetCertificateReadModel(
            CancellationToken cancellationToken)
        {
            // The whole certificate is converted, so no selector is given.
            return await GetReadModelAsync<CertificateReadModel>(
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<DeviceReadModel, IValidationState>> GetDeviceReadModel(
            CancellationToken cancellationToken)
        {
            // Each read-model getter names the part of the aggregate to convert; here it is the
            // whole device.
            return await GetReadModelAsync<CertificateDevice, DeviceReadModel>(
                    c => c.Device,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<CustomerContactReadModel, IValidationState>> GetCustomerContactReadModel(
            CancellationToken cancellationToken)
        {
            return await GetReadModelAsync<CustomerContact, CustomerContactReadModel>(
                    c => c.Customer.Contact,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<DeviceHeaderInfoReadModel, IValidationState>> GetDeviceHeaderInfoReadModel(
    CancellationToken cancellationToken)
        {
            // The null-conditional hands the base a null device instead of throwing when the
            // certificate itself is null.
            return await GetReadModelAsync<CertificateDevice, DeviceHeaderInfoReadModel>(
                    c => c?.Device,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

       

        public async Task<Result<CustomerReadModel, IValidationState>> GetCustomerReadModel(
            CancellationToken cancellationToken)
        {
            return await GetReadModelAsync<CertCustomer, CustomerReadModel>(
                    c => c.Customer,
                    cancellationToken)
                    .ConfigureAwait(false);
        }


        public async Task<Result<DeviceSettingsReadModel, IValidationState>> GetDeviceSettingsReadModel(
            CancellationToken cancellationToken)
        {
            return await GetReadModelAsync<CertificateDevice, DeviceSettingsReadModel>(
            c => c.Device,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<Result<DeviceUnitOfMeasuresReadModel, IValidationState>> GetUnitOfMeasuresReadModel(
            CancellationToken cancellationToken)
        {
            // Only the device's units of measure are converted, not the whole device.
            return await GetReadModelAsync<UnitsOfMeasure, DeviceUnitOfMeasuresReadModel>(
                    c => c.Device.UnitsOfMeasure,
                    cancellationToken)
                    .ConfigureAwait(false);
        }

        public async Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(
            CancellationToken cancellationToken)
        {
            // Reads the full certificate read model and keeps four of its device fields.
            var result = await GetReadModelAsync<CertificateReadModel>(cancellationToken)
                    .ConfigureAwait(false);

            // Unlike most getters this returns the bare object. Reading Value of a failed Result
            // throws, so a failed read reaches the caller as an exception.
            return result.Map(c => new WeighingDeviceConfiguration(
                c.Device.SerialNumber,
                c.Device.ModelName,
                c.Device.Manufacturer,
                c.Device.UnitsOfMeasures.MassUnitOfMeasure
                )).Value;
        }

        public async Task<string> GetCertificateId(CancellationToken cancellationToken)
        {
            // Match unwraps the identifier; a failed read gives null.
            return await GetPropertyValueAsync(c => c.Id, cancellationToken)
                    .Match(c => c, _ => null)
                    .ConfigureAwait(false);
        }

        public async Task<Result<ConveyorHeaderConfigurationReadModel, IValidationState>> GetConveyorHeaderInfoReadModel(
            int conveyotNumber, CancellationToken cancellationToken)
        {
            // Map runs the builder only when the device read succeeds. A failed read passes
            // through as the failed Result.
            return await GetPropertyValueAsync(
                x => x.Device,
                cancellationToken)
            .Map(dev =>
            {
                // As in GetRangeListForConveyor, the first conveyor with a matching number is
                // used.
                var conveyor = dev.Conveyors.FirstOrDefault(x => x.Number == conveyotNumber);

                var c = new ConveyorHeaderConfigurationReadModel();

                var list = new System.Collections.Generic.List<ConveyorHeaderRangeInfoReadModel>();

                // The three per-test flags are copied from the device unchanged.
                c.UseHighResolutionForDynamicTests = dev.UseHighResolutionForDynamicTests;
                c.UseHighResolutionForPackageCalibrationTests = dev.UseHighResolutionForPackageCalibrationTests;
                c.UseHighResolutionForStaticTests = dev.UseHighResolutionForStaticTests;

                // High resolution counts as used when the device has a device-wide value or sets
                // it per range. For example, HighResolution null with HighResolutionByRange true
                // gives true, and both unset gives false.
                c.UseHighResolution = dev.HighResolution.HasValue || dev.HighResolutionByRange;

                // Produces one header entry per range, in the conveyor's range order.
                foreach (var item in conveyor.Ranges)
                {
                    // HighResolution falls back to the device-wide value when the range has none.
                    // For example, a range value of null with a device value of 0.1 gives 0.1,
                    // while a range value of 0.05 keeps 0.05.
                    list.Add(
                    new ConveyorHeaderRangeInfoReadModel()
                    {
                        RangeNumber = item.Id.Value,
                        Capacity = item.Capacity,
                        D = item.D,
                        HighResolution = item.HighResolutionValue ?? dev.HighResolution,
                        E = item.E,
                    }
                    );
                }

                // The list becomes the array the read model exposes; a conveyor with no ranges
                // gives an empty array.
                c.ConveyorHeaderRanges = list.ToArray();

                return c;
            })
            .ConfigureAwait(false);
        }

        
    }
}
