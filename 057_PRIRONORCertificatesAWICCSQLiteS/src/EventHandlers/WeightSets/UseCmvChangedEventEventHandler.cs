using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Events;
using MediatR;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.WeightSets
{
    /// <summary>
    /// Обработчик события <see cref="UseCmvChangedEvent"/> 
    /// </summary>
    public class UseCmvChangedEventEventHandler
        : INotificationHandler<UseCmvChangedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;

        /// <summary>
        /// Инициализирует обработчик событий <see cref="UseCmvChangedEventEventHandler"/>
        /// </summary>
        /// <param name="ctxResolver"></param>
        public UseCmvChangedEventEventHandler(IAWICCContextResolver ctxResolver)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
        }

        #region Implementation of INotificationHandler<in UseCmvChangedEvent>

        /// <summary>Handles a notification</summary>
        /// <param name="notification"></param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>
        ///     A <see cref="T:System.Threading.Tasks.Task" /> that represents the IHandlerWrapperData.Handle invocation.
        /// </returns>
        public Task Handle(UseCmvChangedEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            // The setting lives on the first certificate row only.
            var cert = ctx.CertificateSet.FirstOrDefault();
            // With no certificate stored yet the change is dropped silently, not queued for later.
            if (cert == null) { return Task.CompletedTask; }
            cert.UseCmv = notification.UseCmv;
            return Task.CompletedTask;
        }
        #endregion;
    }
}
