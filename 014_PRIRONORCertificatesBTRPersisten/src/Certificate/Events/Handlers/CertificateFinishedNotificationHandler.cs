/*
 * Completes a BTR certificate when a CertificateFinishedEvent arrives: it rebuilds the stored
 * certificate from repository data, stamps completion details, saves it and queues it with the ARM
 * service. DoUpdateStorage runs a chain of Result steps that loads the certificate aggregate and
 * maps it over the stored copy, loads the weighing devices, loads every device's test aggregate
 * and appends each mapped WeighingDeviceStorage. A failing step is logged via LogValidatedResult
 * and the steps after it are skipped. The settings, Completed stamp, Set and retried ARM call then
 * run on whatever certificate the chain left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using JetBrains.Annotations;
using Castle.Core.Logging;
using NorreRo.Core.Utils;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using static PRIRONOR.Certificates.Common.ArmService.ServiceTools;
#nullable enable

namespace PRIRONOR.Certificates.BTR.Persistence.Certificate.Events.Handlers
{
	public class CertificateFinishedNotificationHandler : UpdateStorageNotificationHandler<CertificateFinishedEvent>
	{
		private readonly ITypeMapper _typeMapper;
		private readonly ICertificateRepository _certificateRepository;
#region test data repositories
#region bulk weighing device test data repositories
		/// <summary>
		/// Supplies the device list whose ids drive the per-device test lookups.
		/// </summary>
		private readonly IWeighingDevicesRepository _devicesRepository;
		private readonly IDeviceTestsRepository _deviceTestsRepository;
#endregion
#endregion
		/// <summary>
		/// Source of the Completed timestamp.
		/// </summary>
		private readonly IMachineTimeProvider _machineTimeProvider;
		private readonly IArmService _armService;
		private readonly ITechnicianInfo _technicianInfo;
		/// <summary>
		/// Its Info.FileVersion is written into the certificate settings as the service-tool
		/// version.
		/// </summary>
		private readonly MiracalVersion _versionInfo;
		private readonly ILogger _logger;
		public CertificateFinishedNotificationHandler([NotNull] IStorageRegistry storageRegistry,
		                                              [NotNull] ITypeMapper typeMapper,
		                                              [NotNull] ICertificateRepository certificateRepository,
		                                              [NotNull] IWeighingDevicesRepository devicesRepository,
		                                              [NotNull] IDeviceTestsRepository deviceTestsRepository,
		                                              [NotNull] IMachineTimeProvider machineTimeProvider,
		                                              [NotNull] IArmService armService,
		                                              [NotNull] ITechnicianInfo technicianInfo,
		                                              [NotNull] MiracalVersion versionInfo,
		                                              [NotNull] ILogger logger
		) : base(storageRegistry)
		{
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
            _deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		/// <summary>
		/// Callback for each TapError in the chain; it fires only on a failing step and logs the
		/// errors produced by ToErrors.
		/// </summary>
		private void LogValidatedResult(IValidationState validationState)
		{
			if(validationState is null) throw new ArgumentNullException(nameof(validationState));
			
			_logger.LogValidatedResult(validationState.ToErrors());
		}
		
		protected override async Task DoUpdateStorage([NotNull] CertificateFinishedEvent notification,
		                                              [NotNull] IModelStorageResolver<BtrCertificateStorage> storageResolver, CancellationToken cancellationToken)
		{
			if(storageResolver is null) throw new ArgumentNullException(nameof(storageResolver));

			// The stored copy is the fallback: if the certificate lookup fails, this instance
			// still receives the settings, timestamp and Set below.
			var certificate = await storageResolver
			                        .Get(cancellationToken)
			                        .ConfigureAwait(false);
			
			// The nested awaits are needed because each async Bind yields a task that must be
			// awaited before the next TapError can run; the final value is discarded with _
			// because its outcomes are already logged or applied to certificate.
			_ = (await (await (await _certificateRepository.GetCertificate(cancellationToken)
			                                           .ConfigureAwait(false))
			              .TapError(LogValidatedResult)
			              .Map(cert =>
			                   {
				                   // Replaces the local certificate wholesale with a mapping of
				                   // the repository aggregate, so data in the stored copy survives
				                   // only if this mapping carries it.
				                   certificate = _typeMapper.Map<Domain.Context.Certificate.BtrCertificateAggregate,BtrCertificateStorage>(cert);
				                   return cert;
			                   })
			              .Bind(async cert => await _devicesRepository.GetWeighingDevices(cancellationToken)
			                                                          .ConfigureAwait(false))
			              .ConfigureAwait(false))
			             .TapError(LogValidatedResult)
			             .Bind(async dev => ValidationStateBuilder.Fold<DeviceTestsAggregate, LinkedList<DeviceTestsAggregate>>(
				                   await Task.WhenAll(dev.Devices
				                                         .Select(d => _deviceTestsRepository.GetDeviceTest(d.Id, cancellationToken))
				                                         .ToArray())
				                             .ConfigureAwait(false),
				                   LinkedList.Append<DeviceTestsAggregate>,
				                   ValidationStateBuilder.Pure<LinkedList<DeviceTestsAggregate>>()))
			             .TapError(LogValidatedResult)
			             .Map(devTests =>
			                  {
				                  // Appends every mapped device test to Devices without checking
				                  // for an existing entry for the same device id.
				                  foreach(var p in devTests.Select(d => _typeMapper.Map<DeviceTestsAggregate, WeighingDeviceStorage>(d)))
				                  {
					                  certificate.Devices.Add(p);
				                  }
				                  return Unit.Value;
			                  })
			             .ConfigureAwait(false))
				;
			
			// These three writes sit outside the chain, so they happen even when a lookup failed.
			certificate.Settings[SettingKeys.ShowStateProvinceKey] = _technicianInfo.ShowStateProvince;
			certificate.Settings[SettingKeys.ServiceToolVersionKey] = _versionInfo.Info.FileVersion;
			certificate.Completed = _machineTimeProvider.GetCurrentDateTime();
			
			// Saved before the ARM call is queued.
			await storageResolver.Set(certificate, cancellationToken)
			                     .ConfigureAwait(false);

			// Retry.DoAsync gets its default interval and a count of 3; the location is awaited
			// inside the lambda, so each attempt reads it afresh.
			await Retry.DoAsync(async () =>
			                    {
				                    await _armService
				                         .SaveServiceDocumentQueueWithDevicesAndAlternateIdAsync(
					                          certificate.CertificateId,
					                          await storageResolver.GetLocation(cancellationToken)
					                                               .ConfigureAwait(false),
					                          true,
					                          false,
					                          certificate.Code,
					                          Btr,
					                          certificate.Devices.Single(d => d.IsPrimary).DeviceId,
					                          certificate.Devices?.Where(d => !d.IsPrimary)
					                                     .Select(d => (long)d.DeviceId)
					                                     .ToArray(),
					                          null, certificate.ServiceProvider)
				                         .ConfigureAwait(false);
			                    }, Retry.DefaultRetryInterval, 3)
			           .ConfigureAwait(false)
				;
		}
	}
}
