/*
 * Keeps one external scale record in the context in step with an ExternalScaleSetEvent. Handle
 * takes the first row of ExternalScaleSet, adding a new one when the set is empty. It then
 * overwrites the row's calibration date, manufacturer, serial number and resolution from the
 * event's DTO, makes no save call and completes synchronously.
 */
using PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.StaticTests
{
    /// <summary>
    /// Обработчик для события <see cref="ExternalScaleSetEvent"/>
    /// </summary>
    public class ExternalScaleSetEventHandler :
        INotificationHandler<ExternalScaleSetEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;

        /// <summary>Инициализирует обработчик для события <see cref="ExternalScaleSetEvent"/></summary>
        /// <param name="ctxResolver">Резолвинг контекста.</param>
        /// <exception cref="ArgumentNullException">ctxResolver</exception>
        public ExternalScaleSetEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }

        #region Implementation of INotificationHandler<in ExternalScaleSetEvent>

        /// <summary>
        /// Обработка события <see cref="ExternalScaleSetEvent"/>
        /// </summary>
        /// <param name="notification">Данное события.</param>
        /// <param name="cancellationToken">Признак отмены.</param>
        public Task Handle(ExternalScaleSetEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            var dto = notification.ExternalScale;
            // Only the first row is read or written; any further rows in the set are left as they
            // are.
            var externalScale = ctx.ExternalScaleSet.FirstOrDefault();
            if (externalScale == null)
            {
                externalScale = new ExternalScale();
                ctx.ExternalScaleSet.Add(externalScale);
            }
            externalScale.CalibrationDate = dto.LastCalibrationDate;
            externalScale.Manufacturer = dto.Manufacturer;
            externalScale.SerialNo = dto.SerialNumber;
            // The event's Readability is stored in the Resolution field.
            externalScale.Resolution = dto.Readability;

            // Nothing is awaited, so an already completed task is returned.
            return Task.CompletedTask;
        }

        #endregion
    }
}
