/*
 * Records a changed result on the stored eccentricity point of the event's stage. The certificate
 * is loaded and the point is picked by stage. The shared TestResult is mapped through IEnumMapper
 * to the storage model's TestResult and stored as PointResult. The certificate is then set back
 * through the same resolver.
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
	public class EccentricityPointResultChangedNotificationHandler : UpdateStorageNotificationHandler<EccentricityPointResultChangedEvent>
	{
		private readonly IEnumMapper _enumMapper;

		public EccentricityPointResultChangedNotificationHandler(IStorageRegistry storageRegistration, IEnumMapper enumMapper) : base(storageRegistration)
		{
			// A null mapper throws at construction, so DoUpdateStorage can use it without
			// checking.
			_enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
		}

		protected override async Task DoUpdateStorage(EccentricityPointResultChangedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
		{
			if (notification == null)
			{
				throw new ArgumentNullException(nameof(notification));
			}
			if (storageResolver == null)
			{
				throw new ArgumentNullException(nameof(storageResolver));
			}

			// Get and Set on one resolver bracket the change: the loaded instance is edited in
			// place and then handed back.
			var certificate = await storageResolver.Get(cancellationToken).ConfigureAwait(false);

			// A stage other than As Found always lands on As Left; a null Eccentricity under an
			// existing stage test gives null.
			var point = notification.PointId.TestId.Stage == CertificateStage.AsFound
							? certificate.Tests?.AsFound?.Eccentricity?.Point
							: certificate.Tests?.AsLeft?.Eccentricity?.Point;

			// No point means no result change, yet Set below still stores the certificate.
			if (point != null)
			{
				point.PointResult = _enumMapper.Convert<TestResult, Storage.Models.Common.TestResult>(notification.Result);
			}

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}
	}
}
