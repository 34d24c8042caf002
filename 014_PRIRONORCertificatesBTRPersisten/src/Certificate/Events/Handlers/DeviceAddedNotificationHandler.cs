/*
 * Handles a DeviceAddedEvent by putting the added device's test data into the stored BTR
 * certificate. DoUpdateStorage loads the certificate from the storage resolver, fetches the
 * device's test aggregate, replaces any entry with the same device id by a newly mapped
 * WeighingDeviceStorage, and saves the certificate. When the repository lookup fails the error is
 * logged and the certificate is written back as it was read.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using JetBrains.Annotations;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
using PRIRONOR.Certificates.Shared.Infrastructure;
using Castle.Core.Logging;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Persistence.Certificate.Events.Handlers
{
	public class DeviceAddedNotificationHandler : UpdateStorageNotificationHandler<DeviceAddedEvent>
	{
		private readonly ITypeMapper _typeMapper;
		private readonly IDeviceTestsRepository _deviceTestsRepository;

		/// <summary>
		/// Used only to log validation errors from the device-test lookup.
		/// </summary>
		private readonly ILogger _logger;

		public DeviceAddedNotificationHandler([NotNull] IStorageRegistry storageRegistry,
		                                      [NotNull] ITypeMapper typeMapper,
		                                      [NotNull] IDeviceTestsRepository deviceTestsRepository,
		                                      [NotNull] ILogger logger)
			: base(storageRegistry)
		{
			_typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
			_deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		/// <summary>
		/// Runs through TapError only on a failed lookup; ToErrors turns the validation state into
		/// the error list the logger takes.
		/// </summary>
		private void LogValidatedResult(IValidationState validationState)
		{
			if(validationState is null) throw new ArgumentNullException(nameof(validationState));

			_logger.LogValidatedResult(validationState.ToErrors());
		}

		protected override async Task DoUpdateStorage([NotNull] DeviceAddedEvent notification,
		                                              [NotNull] IModelStorageResolver<BtrCertificateStorage> storageResolver,
		                                              CancellationToken cancellationToken)
		{
			// Both arguments are checked before any storage access, so a null fails before the
			// certificate is read.
			if(notification is null) throw new ArgumentNullException(nameof(notification));
			if(storageResolver is null) throw new ArgumentNullException(nameof(storageResolver));

			var certificate = await storageResolver
			                        .Get(cancellationToken)
			                        .ConfigureAwait(false);

			(await _deviceTestsRepository.GetDeviceTest(notification.DeviceId, cancellationToken)
			                             .ConfigureAwait(false))
			.TapError(LogValidatedResult)
			.Map(devTest =>
			     {
				     // Dropping an existing entry first means a repeated event for, say, device 12
				     // leaves one entry for 12, built from the latest test data; SingleOrDefault
				     // throws if the list already holds two entries for that id.
				     var d = certificate.Devices.SingleOrDefault(d => d.DeviceId == notification.DeviceId.Value);
				     if(d is not null) certificate.Devices.Remove(d);
				     certificate.Devices.Add(_typeMapper.Map<DeviceTestsAggregate, WeighingDeviceStorage>(devTest));
				     return Unit.Value;
			     });

			// Runs even when the lookup failed, saving the certificate as it was read.
			await storageResolver.Set(certificate, cancellationToken)
			                     .ConfigureAwait(false);
		}
	}
}
