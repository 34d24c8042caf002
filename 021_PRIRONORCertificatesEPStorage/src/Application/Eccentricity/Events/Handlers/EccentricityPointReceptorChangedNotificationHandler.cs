/*
 * Stores a changed load receptor on the eccentricity test for the event's stage. The handler reads
 * the certificate from the resolver and chooses the As Found or As Left eccentricity test. It
 * converts the receptor with the injected enum mapper and writes the whole certificate back. Like
 * the shape handler, it edits the test rather than its point.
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
	public class EccentricityPointReceptorChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointReceptorChangedEvent>
	{
		private readonly IEnumMapper _enumMapper;

		public EccentricityPointReceptorChangedNotificationHandler(IStorageRegistry storageRegistration, IEnumMapper enumMapper) : base(storageRegistration)
		{
			// The mapper is required, and a null one throws ArgumentNullException during
			// construction.
			_enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
		}

		protected override async Task DoUpdateStorage(EccentricityPointReceptorChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

			// Only CertificateStage.AsFound reaches the As Found test; any other stage value falls
			// to As Left, and a missing Tests, stage test or Eccentricity yields null.
			var test = notification.PointId.TestId.Stage == CertificateStage.AsFound ? certificate.Tests?.AsFound?.Eccentricity : certificate.Tests?.AsLeft?.Eccentricity;

			if (test != null)
			{
				// The storage model keeps the receptor as a Storage.Models.Common.Position, so the shared enum is
				// mapped rather than cast.
				test.LoadReceptor = _enumMapper.Convert<Position, Storage.Models.Common.Position>(notification.Receptor);
			}

			// The write happens whether or not a test was found.
			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}
	}
}
