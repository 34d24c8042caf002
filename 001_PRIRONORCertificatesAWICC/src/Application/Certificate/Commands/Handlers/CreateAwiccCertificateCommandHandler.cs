/*
 * Starts a new AWICC certificate: it points the certificate context at the requested id and code,
 * then within one unit of work builds the device, the initial tests, the certificate model and the
 * customer from the incoming ARM device data. Each piece is announced through MediatR as it is
 * built: device first, then certificate, then customer. The unit of work accepts changes only
 * after all three publishes succeed. A domain event dispatcher is created per call, handed to the
 * test factory, and kept with events suppressed for the whole build.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.AWICC.Application.Device.Events;
using PRIRONOR.Certificates.AWICC.Application.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.Domain;
using PRIRONOR.Certificates.AWICC.Domain.DeviceData;
using PRIRONOR.Certificates.AWICC.Domain.TestsData;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Certificate.Commands.Handlers
{
    public class CreateAwiccCertificateCommandHandler : IRequestHandler<CreateCertificateCommand,
        Result<Unit,
                    IValidationState>>
    {
        private readonly ICertificateContext _certificateContext;
        private readonly IUoWManager _uoWManager;
        private readonly IMediator _mediator;
        private readonly ICustomerFactory _customerFactory;
        private readonly ITypeMapper _typeMapper;
        private readonly ITestFactory _testFactory;
        private readonly IAnyEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly ICertificateIdFactory _certificateIdFactory;

        public CreateAwiccCertificateCommandHandler(
            ICertificateContext certificateContext,
            IUoWManager uoWManager,
            IMediator mediator,
            ITypeMapper typeMapper,
            ICustomerFactory customerFactory,
            ITestFactory testFactory,
            IAnyEventDispatcherFactory domainEventDispatcherFactory,
            ICertificateIdFactory certificateIdFactory)
        {
            _certificateContext = certificateContext;
            _uoWManager = uoWManager;
            _mediator = mediator;
            _typeMapper = typeMapper;
            _customerFactory = customerFactory;
            _testFactory = testFactory;
            _domainEventDispatcherFactory = domainEventDispatcherFactory;
            _certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException(nameof(certificateIdFactory));
        }

        public async Task<Result<Unit, IValidationState>> Handle(CreateCertificateCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            // Awaited before the unit of work is created, so the context is already in place for
            // every step inside it. ReplaceAndBackupExisting chooses what happens when the
            // certificate's file already exists, unlike the Overwrite used by the load handler.
            await _certificateContext.SetContext(request.CreateCertificateData.CertificateId,
                request.CreateCertificateData.CertificateCode, cancellationToken,
                OnFileExistsBehavior.ReplaceAndBackupExisting).ConfigureAwait(true);

            using (IUnitOfWork uow = _uoWManager.CreateUnitOfWork())
            {
                var dispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
                // Suppression is switched on before the tests are created with this dispatcher. It
                // stays on until the finally block resets it, even if a mapping, publish or
                // AcceptChanges throws.
                dispatcher.SuppressEvents = true;
                try
                {
                    AwDevice device = _typeMapper.Map<Common.ArmService.Device, AwDevice>(
                        request.CreateCertificateData.ArmDevice);
                    await _mediator.Publish(new AwDeviceCreatedEvent()
                    {
                        Device = _typeMapper.Map<AwDevice, AwDeviceInfo>(device)
                    }, cancellationToken).ConfigureAwait(true);

                    // The tests depend on the mapped device and on the UseExternalScale flag of
                    // AwiccServicesAndTolerances.Default, not on any per-certificate setting.
                    var tests = _testFactory.CreateInitialTests(dispatcher, device, AwiccServicesAndTolerances.Default.UseExternalScale);
                    // The raw id from the command goes through the id factory, and its Value is
                    // passed to the model together with the tests just created.
                    var awiccModel = new AwiccModel(_certificateIdFactory.CreateCertificateId(request.CreateCertificateData.CertificateId).Value, tests)
                    {
                        CertificateCode = request.CreateCertificateData.CertificateCode,
                        ServiceProvider = request.CreateCertificateData.ServiceProvider
                    };
                    await _mediator.Publish(new CertificateCreatedEvent()
                    {
                        Awicc = _typeMapper.Map<AwiccModel, AwiccDto>(awiccModel)
                    }, cancellationToken).ConfigureAwait(true);

                    // The customer is built from the original ARM device data rather than from the
                    // mapped AwDevice.
                    var customer = _customerFactory.Create(request.CreateCertificateData.ArmDevice);
                    await _mediator.Publish(
                        _typeMapper.Map<Domain.CustomerData.CustomerModel, CustomerCreatedEvent>(customer),
                        cancellationToken).ConfigureAwait(true);

                    // Reached only if every step above succeeded; an exception skips it, and the
                    // finally block and the using disposal still run.
                    await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
                }
                finally
                {
                    dispatcher.SuppressEvents = false;
                }
            }

            // Failures surface as exceptions, so the only result returned is the successful empty
            // one.
            return ValidationStateBuilder.Pure();
        }
    }
}
