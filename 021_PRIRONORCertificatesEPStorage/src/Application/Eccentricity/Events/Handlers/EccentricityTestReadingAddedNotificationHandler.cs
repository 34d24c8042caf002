/*
 * Merges newly reported eccentricity readings into the stored point for the event's stage. Each
 * incoming reading is converted to the storage model. Deviation and indication go through
 * ToDisplay and the change source goes through the enum mapper. The reading number fills the
 * indication number, platter location and position. The merged set is sorted by position and
 * stored as a new collection before the certificate is saved.
 */
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using NorreRo.Common.Application.EnumConverters;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Common = PRIRONOR.Certificates.EP.Storage.Models.Common;
using EccentricityReading = PRIRONOR.Certificates.EP.Storage.Models.EccentricityReading;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events.Handlers
{
	public class EccentricityTestReadingAddedNotificationHandler : UpdateStorageNotificationHandler<EccentricityTestReadingAddedEvent>
	{
		private readonly IEnumMapper _enumMapper;

		public EccentricityTestReadingAddedNotificationHandler(IStorageRegistry storageRegistration, IEnumMapper enumMapper) : base(storageRegistration)
		{
			_enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
		}

		protected override async Task DoUpdateStorage(EccentricityTestReadingAddedEvent notification, IModelStorageResolver<EpCertificate> storageResolver, CancellationToken cancellationToken)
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

			var point = notification.PointId.TestId.Stage == CertificateStage.AsFound
							? certificate.Tests?.AsFound?.Eccentricity?.Point
							: certificate.Tests?.AsLeft?.Eccentricity?.Point;

			// A missing point leaves Readings untouched, and the certificate is still set below.
			if (point != null)
			{
				// Union keeps the stored readings first, appends the new ones and drops any that
				// compare equal under EccentricityReading's equality. The stable OrderBy then
				// sorts by Position, so stored 2 plus incoming 3 and 1 gives 1, 2, 3. A null
				// TimeStamp becomes default(DateTimeOffset), and a null Indication stores its
				// default value's OriginalValue and Display.
				point.Readings = new Collection<EccentricityReading>(point.Readings.Union(notification.Readings.Select(x => new EccentricityReading()
				{
					Deviation = x.Deviation.ToDisplay(),
					Indication = new Storage.Models.Common.Indication
					{
						TimeStamp = x.TimeStamp.GetValueOrDefault(),
						IndicationNumber = x.ReadingId.ReadingNo,
						Value = x.Indication.GetValueOrDefault().OriginalValue,
						Source = _enumMapper.Convert<ValueSource, Storage.Models.Common.ValueSource>(x.ChangeSource),
						Display = x.Indication.GetValueOrDefault().ToDisplay().Display
					},
					PlatterLoc = x.ReadingId.ReadingNo,
					Position = x.ReadingId.ReadingNo
				}))
				.OrderBy(r => r.Position)
				.ToList());
			}

			await storageResolver.Set(certificate, cancellationToken).ConfigureAwait(false);
		}
	}
}
