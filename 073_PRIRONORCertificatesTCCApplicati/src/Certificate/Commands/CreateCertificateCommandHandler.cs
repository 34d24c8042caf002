/*
 * Builds a new certificate aggregate from the request's certificate data and the connected arm
 * device, then registers what depends on it. Handle delegates to CreateCertificate. That method
 * validates the candidate through the aggregate's factory method and adds it to the repository. It
 * then registers the customer and customer contact and copies memo and device location from spec
 * data. Finally it registers temporary storage, audit and the equipment cache. Each step can fail
 * the chain, and the first failure skips all later steps; missing request data throws instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Application.Commands;

using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Application.Certificate.Services;
using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;
using PRIRONOR.Certificates.TCC.Application.TestEquipment.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.TCC.Domain.Factories;


namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    public class CreateCertificateCommandHandler : IRequestHandler<CreateCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICustomerFactory _customerFactory;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly ITemporaryStorageService _temporaryStorageService;
        private readonly ISpecDataService _specDataService;
        private readonly ICertificateAuditStorageService _certificateAuditStorageService;
        /// <summary>
        /// Technician name and tool version are fixed per handler instance and stamped onto every
        /// certificate as TechnicianFullName and ServiceToolVersion.
        /// </summary>
        private readonly TechnicianRecord _technicianInfo;
        private readonly MiracalVersion _versionInfo;
        /// <summary>
        /// Only RegisterCache is called on it, as the last step of a successful creation; the
        /// certificate itself is never passed in.
        /// </summary>
        private readonly IEquipmentCache<EquipmentDto> _equipmentCache;

        public CreateCertificateCommandHandler(ICustomerFactory customerFactory,
                                               ICertificateRepository certificateRepository,
                                               ICertificateIdValidator certificateIdValidator,
                                               ISpecificationFactory specificationFactory,
                                               ITemporaryStorageService temporaryStorageService,
                                               ISpecDataService specDataService,
                                               ICertificateAuditStorageService certificateAuditStorageService,
                                               TechnicianRecord technicianInfo,
                                               MiracalVersion versionInfo,
                                               IEquipmentCache<EquipmentDto> equipmentCache)
        {
            _customerFactory = customerFactory.ThrowIfNull(nameof(customerFactory));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _certificateIdValidator = certificateIdValidator.ThrowIfNull(nameof(certificateIdValidator));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
            _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
            _certificateAuditStorageService = certificateAuditStorageService.ThrowIfNull(nameof(certificateAuditStorageService));
            _technicianInfo = technicianInfo.ThrowIfNull(nameof(technicianInfo));
            _versionInfo = versionInfo.ThrowIfNull(nameof(versionInfo));
            _equipmentCache = equipmentCache.ThrowIfNull(nameof(equipmentCache));
        }

        /// <summary>
        /// AsUnit discards the created aggregate, so callers see only success or the validation
        /// error from CreateCertificate.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(CreateCertificateCommand request,
                                                           CancellationToken cancellationToken) =>
          await CreateCertificate(request, cancellationToken)
            .AsUnit()
            .ConfigureAwait(false);

        /// <summary>
        /// Virtual, so a derived handler can replace the whole creation pipeline while Handle keeps
        /// its unit-result wrapping. After creation, Check adds the aggregate to the repository and
        /// keeps it as the chain value. RegisterCustomer, TryRegisterCustomerContact, SetMemoAsync
        /// and SetDeviceLocation each return the aggregate result that the next step continues
        /// with, so any of them can stop creation with its own error. The four closing Tap steps
        /// run in written order only after every Bind succeeded, so the audit is registered before
        /// UpdateCertificateAudit is called on the same aggregate.
        /// </summary>
        protected virtual async Task<Result<TccCertificateAggregate, IValidationState>> CreateCertificate(CreateCertificateCommand request,
                                                                                                          CancellationToken cancellationToken)
        {
            // A null request, certificate data, arm device or customer is treated as a programming
            // error. Every one of these cases throws ArgumentNullException naming request, rather
            // than producing a failed Result.
            if (request?.CreateCertificateData == null ||
                request.CreateCertificateData.ArmDevice == null ||
                request.CreateCertificateData.ArmDevice.Customer == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Create is given the id validator and specification factory, so the candidate is
            // validated before the repository add, and a failed Create skips every later step. A
            // fresh Guid becomes ComponentId on each call. Convert.ToInt32 turns the arm device Id
            // into DeviceId, so text such as "12" becomes 12; an Id it cannot convert throws
            // rather than yielding a failed Result.
            return await TccCertificateAggregate.Create(new CertificateCandidate
            {
                CertificateId = request.CreateCertificateData.CertificateId,
                CertificateCode = request.CreateCertificateData.CertificateCode,
                AssignmentContactData = request.CreateCertificateData.AssignmentContactData,
                SystemTag = request.CreateCertificateData.ArmDevice.SystemName,
                ServiceOrder = request.CreateCertificateData.ServiceOrder,
                ServiceProvider = request.CreateCertificateData.ServiceProvider,
                ServiceToolVersion = _versionInfo.Info.FileVersion,
                TechnicianFullName = _technicianInfo.Name,
                CertificateDevice = new CertificateDeviceCandidate
                {
                    ComponentId = Guid.NewGuid(),
                    DeviceId = Convert.ToInt32(request.CreateCertificateData.ArmDevice.Id),
                    ModelName = request.CreateCertificateData.ArmDevice.ModelName,
                    SerialNumber = request.CreateCertificateData.ArmDevice.SerialNumber,
                    AssetNumber = request.CreateCertificateData.ArmDevice.AssetNumber,
                    Manufacturer = request.CreateCertificateData.ArmDevice.Manufacturer,
                    SoftwareVersion = request.CreateCertificateData.ArmDevice.SoftwareVersion
                }
            }, _certificateIdValidator, _specificationFactory)
            .Check(async certAgg => await _certificateRepository.AddAsync(certAgg, cancellationToken).ConfigureAwait(false))
            .Bind(async certAgg => await _customerFactory.RegisterCustomer(request.CreateCertificateData.ArmDevice,
                                                                           certAgg,
                                                                           cancellationToken)
                                                         .ConfigureAwait(false))
            .Bind(async certAgg => await _customerFactory.TryRegisterCustomerContact(request.CreateCertificateData.ArmDevice,
                                                                                     request.CreateCertificateData.ServiceOrder,
                                                                                     request.CreateCertificateData.AssignmentContactData,
                                                                                     certAgg,
                                                                                     cancellationToken)
                                                         .ConfigureAwait(false))
            .Bind(async certAgg => await SetMemoAsync(certAgg, cancellationToken).ConfigureAwait(false))
            .Bind(async certAgg => await SetDeviceLocation(certAgg, cancellationToken).ConfigureAwait(false))
            .Tap(async certAgg => await _temporaryStorageService.RegisterStorage(certAgg, cancellationToken))
            .Tap(async certAgg => await _certificateAuditStorageService.RegisterAudit(certAgg, cancellationToken))
            .Tap(async certAgg => await _certificateAuditStorageService.UpdateCertificateAudit(certAgg, cancellationToken))
            .Tap(async _ => await RegisterEquipmentCache(cancellationToken))
            .ConfigureAwait(false);
        }

        /// <summary>
        /// Reads the memo model from spec data and, when ValidationStateBuilder.IsNotNull accepts
        /// it, copies its Memo into the aggregate as InternalMemo. A failed SetMemo becomes the
        /// result; otherwise Map swaps the model for the aggregate so the pipeline continues with
        /// it. When the predicate rejects the model, the memo is left unset and the aggregate still
        /// flows on.
        /// </summary>
        private async Task<Result<TccCertificateAggregate, IValidationState>> SetMemoAsync(TccCertificateAggregate certificateAggregate,
                                                                                           CancellationToken cancellationToken) =>
          (await _specDataService.Read<MemoReadWriteModel>(cancellationToken).ConfigureAwait(false))
          .ToResult()
            .CheckIf(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNotNull, model => certificateAggregate.SetMemo(new MemoCandidate { InternalMemo = model.Memo }))
            .Map(_ => certificateAggregate);

        /// <summary>
        /// Same pattern as SetMemoAsync for the device location read model. Building, Floor and
        /// Room go into a DeviceLocationCandidate in that order, and a failure from
        /// SetDeviceLocation replaces the aggregate result.
        /// </summary>
        private async Task<Result<TccCertificateAggregate, IValidationState>> SetDeviceLocation(TccCertificateAggregate certificateAggregate,
                                                                                               CancellationToken cancellationToken) =>
            (await _specDataService.Read<DeviceLocationReadModel>(cancellationToken).ConfigureAwait(false))
            .ToResult()
              .CheckIf(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNotNull, model => certificateAggregate.SetDeviceLocation(new NorreRo.Common.Domain.Titrators.Devices.Candidates.DeviceLocationCandidate(model.Building, model.Floor, model.Room)))
              .Map(_ => certificateAggregate);

        /// <summary>
        /// Takes no aggregate, so the cache registration does not depend on which certificate was
        /// created.
        /// </summary>
        private async Task RegisterEquipmentCache(CancellationToken cancellationToken) =>
          await _equipmentCache.RegisterCache(cancellationToken).ConfigureAwait(false);
    }
}
