/*
 * Creates a certificate and its weighing-device collection for one ARM device. The work is a
 * single chain of Result steps that stops at the first failure. Handle first records the current
 * device id, then builds and stores the certificate aggregate and dispatches a certificate-created
 * event. Next it builds and stores the weighing devices and a device test, then dispatches a
 * device-added event. On failure the validation state of the failing step is returned and later
 * steps and events are skipped; the device id is cleared in a finally block either way.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.BTR.Application.Certificate.Events;
using PRIRONOR.Certificates.BTR.Domain.Factories;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArmDevice = PRIRONOR.Certificates.Common.ArmService.Device;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Commands.Handlers
{
    /// <summary>
    /// Returns Unit on success, or the IValidationState of the first step that failed.
    /// </summary>
    public class CreateCertificateCommandHandler : IRequestHandler<CreateCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly IDeviceTestsRepository _deviceTestsRepository;
        private readonly IWeighingDevicesRepository _weighingDeviceRepository;
        private readonly ISpecificationFactory _specificationFactory;
        private readonly IMachineTimeProvider _timeProvider;
        private readonly ILogger _logger;
        private readonly ICustomerFactory _customerFactory;
        private readonly ISpecDataRepository<int, BtrSpecData> _specDataRepository;

        /// <summary>
        /// Turns the ARM device from the request into the candidate that
        /// WeighingDevicesAggregate.Create takes.
        /// </summary>
        private readonly ITypeMapper<ArmDevice, WeighingDeviceCandidate> _mapper;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly IApplicationEventDispatcher _applicationEventDispatcher;
        /// <summary>
        /// Holds the current device id only for the length of Handle: set before any step runs and
        /// cleared in finally.
        /// </summary>
        private readonly IDeviceIdSetupProvider _deviceIdSetup;

        public CreateCertificateCommandHandler(
            ICertificateRepository certificateRepository,
            IDeviceTestsRepository deviceTestsRepository,
            IWeighingDevicesRepository weighingDeviceRepository,
            ISpecificationFactory specificationFactory,
            IMachineTimeProvider timeProvider,
            ILogger logger,
            ICustomerFactory customerFactory,
            ISpecDataRepository<int,BtrSpecData> specDataRepository,
            ITypeMapper<ArmDevice, WeighingDeviceCandidate> mapper,
            ICertificateIdValidator certificateIdValidator,
            IDomainEventDispatcher domainEventDispatcher,
            IApplicationEventDispatcher applicationEventDispatcher,
            IDeviceIdSetupProvider deviceIdSetup)
        {
            // Dependencies are checked in assignment order, so the ArgumentNullException names the
            // first missing one.
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
            _weighingDeviceRepository = weighingDeviceRepository ?? throw new ArgumentNullException(nameof(weighingDeviceRepository));
            _specificationFactory = specificationFactory ?? throw new ArgumentNullException(nameof(specificationFactory));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _customerFactory = customerFactory ?? throw new ArgumentNullException(nameof(customerFactory));
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _certificateIdValidator = certificateIdValidator ?? throw new ArgumentNullException(nameof(certificateIdValidator));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _applicationEventDispatcher = applicationEventDispatcher ?? throw new ArgumentNullException(nameof(applicationEventDispatcher));
            _deviceIdSetup = deviceIdSetup ?? throw new ArgumentNullException(nameof(deviceIdSetup));
        }




        public async Task<Result<Unit, IValidationState>> Handle(CreateCertificateCommand request, CancellationToken cancellationToken)
        {
            // A null request throws instead of producing a failed Result.
            if (request == null) throw new ArgumentNullException(nameof(request));
            try
            {
                // Set before CreateCertificate so every later step runs with this device id in
                // place.
                _deviceIdSetup.SetCurrentDeviceId(DeviceId.Create((int)request.CreateCertificateData.ArmDevice.Id).Value);
                // Map and Bind run only on success; a failure passes through untouched. Because
                // the certificate-created event is sent before the devices are built, it is
                // already dispatched if device creation later fails.
                return await (await CreateCertificate(request, cancellationToken).ConfigureAwait(false))
                    .Map(async cert =>
                    {
                        // The event takes the aggregate's id value, sample flag and service
                        // provider, but the certificate code from the request.
                        await _applicationEventDispatcher.DispatchAsync(new CertificateCreatedEvent(cert.Id.Value,
                            request.CreateCertificateData.CertificateCode, cert.IsSample, cert.ServiceProvider), cancellationToken).ConfigureAwait(false);

                        // Returning the aggregate keeps it flowing to the later steps, which need
                        // its DeviceId.
                        return cert;
                    })
                    .Bind(async cert => (await CreateWeighingDevicesCollection(request, cancellationToken).ConfigureAwait(false))
                        .Map(_ => cert))
                .Map(async cert =>
                {
                    // Reached only after the weighing devices and the device test were stored.
                    await _applicationEventDispatcher.DispatchAsync(new DeviceAddedEvent { DeviceId = cert.DeviceId }, cancellationToken).ConfigureAwait(false);

                    return cert;
                })
                .Map(ValidationStateBuilder.Ignore<BtrCertificateAggregate>)
                .ConfigureAwait(false);
            }
            finally
            {
                // Runs on success, on a failed Result and on an exception alike.
                _deviceIdSetup.Clear();
            }
        }

        /// <summary>
        /// Protected virtual, so a derived handler can replace it. It builds a certificate
        /// candidate from the request, creates the aggregate, and registers the customer and, if
        /// possible, the customer contact. It then copies the last spec-data memo and stores the
        /// certificate, with each step run only if the one before succeeded.
        /// </summary>
        protected virtual async Task<Result<BtrCertificateAggregate, IValidationState>> CreateCertificate(CreateCertificateCommand request, CancellationToken cancellationToken)
        {

            // A missing data block, device or customer all throw with the name request, not the
            // name of the missing part.
            if (request?.CreateCertificateData == null || request.CreateCertificateData.ArmDevice == null || request.CreateCertificateData.ArmDevice.Customer == null)
                throw new ArgumentNullException(nameof(request));

            // The same ARM device id that Handle casts to int is converted here with
            // Convert.ToInt32.
            var certificateCandidate = new CertificateCandidate
            {
                CertificateId = request.CreateCertificateData.CertificateId,
                CertificateCode = request.CreateCertificateData.CertificateCode,
                AssignmentContactData = request.CreateCertificateData.AssignmentContactData,
                DeviceId = Convert.ToInt32(request.CreateCertificateData.ArmDevice.Id),
                ServiceOrder = request.CreateCertificateData.ServiceOrder,
                ServiceProvider = request.CreateCertificateData.ServiceProvider
            };
            // Check awaits AddCertificateAsync but keeps the aggregate as the value, so the
            // aggregate still flows on; a failed save turns the whole result into that failure.
            return await BtrCertificateAggregate.Create(certificateCandidate, _certificateIdValidator, _specificationFactory, _timeProvider)
                    .Bind(async c => await _customerFactory.RegisterCustomer(request.CreateCertificateData.ArmDevice, c, cancellationToken).ConfigureAwait(false))
                    .Bind(async c => await _customerFactory.TryRegisterCustomerContact(request.CreateCertificateData.ArmDevice, request.CreateCertificateData.ServiceOrder, request.CreateCertificateData.AssignmentContactData, c, cancellationToken).ConfigureAwait(false))
                    .Bind(async c => await SetMemo(request, c, cancellationToken).ConfigureAwait(false))
                    .Check(async x => await _certificateRepository.AddCertificateAsync(x, cancellationToken).ConfigureAwait(false))
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Loads the last spec data for the device and certificate code; if any is found its Memo
        /// becomes the internal memo, and the same aggregate is returned.
        /// </summary>
        private async Task<Result<BtrCertificateAggregate, IValidationState>> SetMemo(CreateCertificateCommand request,
            BtrCertificateAggregate certificateAggregate, CancellationToken cancellationToken)
        {
            var deviceId = (int)request.CreateCertificateData.ArmDevice.Id;
            // The same device id fills both id arguments.
            var specData = await _specDataRepository.LoadLastSpecificationData(deviceId, deviceId, request.CreateCertificateData.CertificateCode, cancellationToken).ConfigureAwait(false);
            // No spec data is not an error: the aggregate is returned as a success with no memo
            // set.
            return specData != null ? 
                certificateAggregate.SetMemo(new MemoCandidate{InternalMemo = specData.Memo})
                        .Map(_ => certificateAggregate) :
                                ValidationStateBuilder.Pure(certificateAggregate);
        }

        /// <summary>
        /// Protected virtual. It maps the ARM device to a candidate, creates the weighing-devices
        /// aggregate, stores it, and then adds a device test for the first device in it.
        /// </summary>
        protected virtual async Task<Result<Unit, IValidationState>> CreateWeighingDevicesCollection(CreateCertificateCommand request, CancellationToken cancellationToken)
        {
            if (request == null || request.CreateCertificateData == null)
                throw new ArgumentNullException(nameof(request));

            var weighingDevicesAggregateResult = WeighingDevicesAggregate.Create(_mapper.Map(request.CreateCertificateData.ArmDevice), _specificationFactory, _domainEventDispatcher);


            // First() needs at least one device in the aggregate; an empty Devices collection
            // throws InvalidOperationException. The last Map reduces the outcome to Unit.
            return await weighingDevicesAggregateResult
                    .Check(async wda => await _weighingDeviceRepository.AddWeighingDevices(wda, cancellationToken).ConfigureAwait(false))
                    .Bind(async wda => await _deviceTestsRepository.AddDeviceTestFromSpecData(wda.Devices.First().Id, cancellationToken).ConfigureAwait(false))
                        .Map(ValidationStateBuilder.Ignore<Unit>).ConfigureAwait(false);
        }
    }
}
