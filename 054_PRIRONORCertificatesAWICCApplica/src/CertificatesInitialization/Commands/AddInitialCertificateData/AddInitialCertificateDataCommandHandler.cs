/*
 * Starts a new certificate from a command. It fetches the weighing device and the customer from
 * their services, then maps the request, customer, contact and device into one candidate and
 * builds the certificate aggregate from it. Each step returns a Result, so a down device service,
 * an unknown device or customer, or a failed Create stops the chain, and the caller gets the
 * validation state back. Once the aggregate exists, the audit and temporary storage are
 * registered, the certificate is saved, and the audit is updated last.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using TMT_TD = PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
	public sealed class AddInitialCertificateDataCommandHandler : IRequestHandler<AddInitialCertificateDataCommand, Result<Unit, IValidationState>>
	{
		private readonly ITypeMapper _typeMapper;
		private readonly ICertificateRepository _certificatesInitializationRepository;
		private readonly IAutomaticWeighingDeviceService _deviceArmService;
		private readonly ICustomerService _customerService;
		private readonly ICertificateAuditStorageService _certificateAuditStorageService;
		private readonly IAwiccTemporaryStorageService _tempStorageService;
		private readonly IAwiccProjectSettings _settings;
		private readonly IWeightConversionService _weightConversionService;

		/// <summary>
		/// Every dependency is required: a null argument throws ArgumentNullException, so Handle
		/// uses the fields without null checks.
		/// </summary>
		public AddInitialCertificateDataCommandHandler(IAutomaticWeighingDeviceService deviceArmService, ICustomerService customerService,
			ICertificateRepository certificatesInitializationRepository,
			ICertificateAuditStorageService certificateAuditStorageService, ITypeMapper typeMapper, IAwiccTemporaryStorageService temporaryStorageService,
			IAwiccProjectSettings settings, IWeightConversionService weightConversionService)
		{
			_typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
			_certificatesInitializationRepository = certificatesInitializationRepository ?? throw new ArgumentNullException(nameof(certificatesInitializationRepository));
			_deviceArmService = deviceArmService ?? throw new ArgumentNullException(nameof(deviceArmService));
			_customerService = customerService ?? throw new ArgumentNullException(nameof(customerService));
			_certificateAuditStorageService = certificateAuditStorageService ?? throw new ArgumentNullException(nameof(certificateAuditStorageService));
			_tempStorageService = temporaryStorageService ?? throw new ArgumentNullException(nameof(temporaryStorageService));
			_settings = settings ?? throw new ArgumentNullException(nameof(settings));
			_weightConversionService = weightConversionService ?? throw new ArgumentNullException(nameof(weightConversionService));
		}

		public Task<Result<Unit, IValidationState>> Handle(AddInitialCertificateDataCommand request, CancellationToken cancellationToken)
		{
			request = request ?? throw new ArgumentNullException(nameof(request));

			// The health check runs first, so GetDevice is called only when the service is
			// working; ArmDeviceId is cast to int for that call. A null device becomes the
			// 'armDevice.does.not.exists' error.
			var deviceWithInformation = ServiceWorking(_deviceArmService)
							.Map(service => service.GetDevice((int)request.ArmDeviceId))
							.Bind(device => device == null ?
								ValidationStateBuilder.AppendError<DeviceDto>(ValidationStateBuilder.Zero<DeviceDto>(),
								ValidationError.Error(null, "Could not find ARM device!", "armDevice.does.not.exists")) :
								ValidationStateBuilder.Pure(device));

			// The customer service gets no health check. This lookup runs even when the device
			// step has already failed, because each result is computed before Combine.
			var customerInformation = ValidationStateBuilder.Pure(_customerService)
							.Map(service => service.GetCustomer(request.CustomerId))
							.Bind(customer => customer == null ?
								ValidationStateBuilder.AppendError<CustomerDto>(ValidationStateBuilder.Zero<CustomerDto>(),
								ValidationError.Error(null, "Could not find client!", "client.does.not.exists")) :
								ValidationStateBuilder.Pure(customer));

			// The lambda needs both a device and a customer value, so it runs only when both
			// lookups succeeded.
			var loadInformation = ValidationStateBuilder.Combine(deviceWithInformation, customerInformation, (device, customer) =>
			{
				// The request maps to the base candidate first; the customer, contact and device
				// sub-candidates are then assigned over whatever that mapping gave them.
				var candidates = _typeMapper.Map<AddInitialCertificateDataCommand, CertificateCandidate>(request);
				candidates.CustomerCandidate = _typeMapper.Map<CustomerDto, TMT_TD.Customer.Candidates.CustomerCandidate>(customer);
				candidates.CustomerContactCandidate = _typeMapper.Map<CustomerContactDto, TMT_TD.Customer.Candidates.CustomerContactCandidate>(customer.Contact);
				candidates.DeviceCandidate = _typeMapper.Map<DeviceDto, DeviceCandidate>(device);
				return candidates;
			});

			// Create can itself fail validation. Form numbers and then uncertainty settings are
			// applied only to a created aggregate, both taken from the same project settings.
			var certificateInitializationAggregate = loadInformation
				.Bind(can => InitialCertificate.Create(can, _weightConversionService, _settings))
				.Tap(certificate => certificate.AssignFormNumbers(_settings))
				.Tap(certificate => certificate.SetUncertaintySettings(_settings));

			// The audit and the temporary storage are registered before the save, and the true
			// argument makes the repository wait for storage. If the save fails, its validation
			// state is returned and the audit update is skipped.
			return certificateInitializationAggregate
				.Tap(certificate => _certificateAuditStorageService.RegisterAudit(certificate, cancellationToken))
				.Tap(certificate => _tempStorageService.RegisterStorage(certificate.Id, certificate.CertificateCode, cancellationToken))
				.Check(certificate =>
				{
					return _certificatesInitializationRepository.AddOrUpdateAsync(certificate, cancellationToken, true);
				})
				.Tap(certificate => _certificateAuditStorageService.UpdateCertificateAudit(certificate, cancellationToken))
				.AsUnit();
		}

		/// <summary>
		/// Wraps the service in a successful result only when IsServiceWorking is true, so the
		/// device lookup can Map over it; otherwise the result carries 'service.connection.error'.
		/// </summary>
		private static Result<IAutomaticWeighingDeviceService, IValidationState> ServiceWorking(IAutomaticWeighingDeviceService _deviceArmService)
		{
			if (!_deviceArmService.IsServiceWorking())
			{
				return ValidationStateBuilder.AppendError<IAutomaticWeighingDeviceService>(ValidationStateBuilder.Zero<IAutomaticWeighingDeviceService>(),
							ValidationError.Error(null, "Could not connect to ARM service!", "service.connection.error"));
			}

			return ValidationStateBuilder.Pure(_deviceArmService);
		}
	}
}
