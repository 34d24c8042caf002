/*
 * Stores a changed platform shape on the eccentricity test of the event's stage in a certificate.
 * The shape lives on the test, not on its point, so the handler stops at Eccentricity. The shared
 * PlatformShape enum goes through the injected IEnumMapper into the storage model's PlatformShape,
 * and then the certificate is saved back.
 */
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using NorreRo.Common.Application.EnumConverters;
using System;
using System.Threading;
using System.Threading.Tasks;

using Common = PRIRONOR.Certificates.EP.Storage.Models.Common;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
	public class EccentricityPointPlatformShapeChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointPlatformShapeChangedEvent>
	{
		private readonly IEnumMapper _enumMapper;

		public EccentricityPointPlatformShapeChangedNotificationHandler(IStorageRegistry storageRegistration, IEnumMapper enumMapper) : base(storageRegistration)
		{
			// A missing mapper fails here at construction rather than on the first event.
			_enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
		}

		protected override async Task DoUpdateStorage(EccentricityPointPlatformShapeChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
		{
			if (notification == null)
			{
				throw new ArgumentNullException(nameof(notification));
			}
			if (storageResolver == null)
			{
				throw new ArgumentNullException(nameof(storageResolver));
			}

			var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

			// AsFound selects the As Found test and every other stage selects As Left; any missing
			// level along the chain gives null.
			var test = notification.PointId.TestId.Stage == CertificateStage.AsFound ? certificate.Tests?.AsFound?.Eccentricity : certificate.Tests?.AsLeft?.Eccentricity;

			if (test != null)
			{
				test.Shape = _enumMapper.Convert<PlatformShape, Storage.Models.Common.PlatformShape>(notification.Shape);
			}

			// Set runs even when no test was found, so an unchanged certificate is still written.
			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}
	}
}
