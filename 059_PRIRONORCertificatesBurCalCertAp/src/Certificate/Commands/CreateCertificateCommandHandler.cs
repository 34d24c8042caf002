/*
 * Builds a new certificate aggregate from the command's device, order and contact data, then runs
 * a fixed chain of follow-up steps. Each step runs only if every earlier one succeeded. The order
 * is: register temporary storage, register the customer, create and store a new test equipment
 * set, apply a device location from spec data when one exists, and finally persist the
 * certificate. The first failing step's validation state ends the chain, and the certificate is
 * saved only after all the steps before it have passed.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Domain.SpecData;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using NorreRo.Engine.Application.Commands;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.SpecData;
    using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Services;
    using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
    using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.DDD.Core.Infrastructure;
    using PRIRONOR.Certificates.Shared.Repositories;
    using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
    using ResultExtensions = NorreRo.Common.Domain.Titrators.Extensions.ResultExtensions;

    public class CreateCertificateCommandHandler : IRequestHandler<CreateCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICustomerService _customerService;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly Domain.Abstractions.TemporaryStorage.ITemporaryStorageService _temporaryStorageService;
        private readonly ITestEquipmentSetRepository _testEquipmentSetRepository;
        private readonly ISpecDataService _specDataService;
        private readonly IMachineTimeProvider _machineTimeProvider;

        public CreateCertificateCommandHandler(
            ICertificateRepository certificateRepository,
            ICustomerService customerService,
            ICertificateIdValidator certificateIdValidator,
            ISpecificationFactory specificationFactory,
            Domain.Abstractions.TemporaryStorage.ITemporaryStorageService temporaryStorageService,
            ITestEquipmentSetRepository testEquipmentSetRepository,
            ISpecDataService specDataService,
            IMachineTimeProvider machineTimeProvider)
        {
            // Every dependency is checked for null when the handler is built, so a missing
            // registration surfaces at construction.
            _customerService = customerService.ThrowIfNull(nameof(customerService));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
            _testEquipmentSetRepository = testEquipmentSetRepository.ThrowIfNull(nameof(testEquipmentSetRepository));
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _machineTimeProvider = machineTimeProvider.ThrowIfNull(nameof(machineTimeProvider));
        }

        /// <summary>
        /// The built aggregate is thrown away here, so callers learn only success or the validation
        /// state of the first step that failed.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CreateCertificateCommand request,
            CancellationToken cancellationToken) => await
            CreateCertificate(request, cancellationToken)
                .AsUnit()
                .ConfigureAwait(false);


        /// <summary>
        /// The method is protected virtual and returns the aggregate, so a derived handler can
        /// reuse or replace the whole creation chain while Handle stays the same.
        /// </summary>
        protected virtual async Task<Result<BurCalCertCertificateAggregate, IValidationState>> CreateCertificate(
            CreateCertificateCommand request,
            CancellationToken cancellationToken)
        {
            // A missing request, certificate data, device or customer is a programming error, not
            // a validation failure, so it throws instead of returning a failed Result. The
            // exception names the request even when a nested property is the one that is null.
            if (request?.CreateCertificateData == null ||
                request.CreateCertificateData.ArmDevice == null ||
                request.CreateCertificateData.ArmDevice.Customer == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Create validates the candidate against the id validator and the specification
            // factory, and any failure stops the chain before anything is registered.
            // DeviceLocation starts as null because the location is applied later from spec data.
            // The device Id goes through Convert.ToInt32, so a value that cannot be read as a
            // 32-bit integer throws instead of giving a validation failure. For example, "42"
            // becomes 42.
            return await BurCalCertCertificateAggregate.Create(
                    new CertificateCandidate
                    {
                        CertificateId = request.CreateCertificateData.CertificateId,
                        CertificateCode = request.CreateCertificateData.CertificateCode,
                        AssignmentContactData = request.CreateCertificateData.AssignmentContactData,
                        ServiceProvider = request.CreateCertificateData.ServiceProvider,
                        ServiceOrder = request.CreateCertificateData.ServiceOrder,
                        DeviceLocation = null,

                        CertificateDevice = new CertificateDeviceCandidate
                        {
                            Id = Convert.ToInt32(request.CreateCertificateData.ArmDevice.Id),
                            ModelName = request.CreateCertificateData.ArmDevice.ModelName,
                            SerialNumber = request.CreateCertificateData.ArmDevice.SerialNumber,
                            AssetNumber = request.CreateCertificateData.ArmDevice.AssetNumber,
                            Manufacturer = request.CreateCertificateData.ArmDevice.Manufacturer,
                            SoftwareVersion = request.CreateCertificateData.ArmDevice.SoftwareVersion
                        }
                    },
                    _certificateIdValidator,
                    _specificationFactory,
                    _machineTimeProvider
                )
                .Tap(certAgg => _temporaryStorageService.RegisterStorage(certAgg, cancellationToken))
                .Check(certAgg => _customerService.RegisterCustomer(request.CreateCertificateData.ArmDevice,
                    request.CreateCertificateData.ServiceOrder,
                    request.CreateCertificateData.AssignmentContactData,
                    cancellationToken))
                .Check(certAgg => RegisterEquipmentSet(cancellationToken))
                .Check(async certAgg => await SetDeviceLocation(certAgg, cancellationToken).ConfigureAwait(false))
                .Check(certAgg => _certificateRepository.AddOrUpdateAsync(certAgg, cancellationToken))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// A new test equipment set is created and stored on every certificate creation, and
        /// nothing links it to the aggregate here. If creating or saving the set fails, the
        /// certificate is never persisted. Storage and customer registration have already run by
        /// that point, and nothing in this chain undoes them.
        /// </summary>
        private Task<Result<Unit, IValidationState>> RegisterEquipmentSet(CancellationToken cancellationToken) =>
            TestEquipmentSet.Create()
                .Check(testEquipmentSet => _testEquipmentSetRepository.AddOrUpdateAsync(testEquipmentSet, cancellationToken))
                .AsUnit();

        /// <summary>
        /// The location read model is taken from spec data, and the location is applied only when
        /// that model is not null. A missing model leaves the location unset and still succeeds.
        /// When a model exists, its building, floor and room go into a candidate, and a rejection
        /// from the aggregate stops the chain before the repository save.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SetDeviceLocation(
            BurCalCertCertificateAggregate certificateAggregate,
            CancellationToken cancellationToken) => (await _specDataService.Read<DeviceLocationReadModel>(cancellationToken)
            .ConfigureAwait(false))
            .ToResult()
            .CheckIf(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNotNull,
                model => certificateAggregate.SetDeviceLocation(new NorreRo.Common.Domain.Titrators.Devices.Candidates.DeviceLocationCandidate(
                    model.Building, model.Floor, model.Room)))
            .AsUnit();

    }
}
