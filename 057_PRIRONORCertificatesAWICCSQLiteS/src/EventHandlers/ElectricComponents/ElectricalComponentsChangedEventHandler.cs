/*
 * Replaces every stored electrical component of the current context with rows built from the
 * event's component list. The existing ElectricComponents set is emptied first. The composer's
 * Decompose output is then added, so nothing is merged or matched by id. An event with an empty
 * list leaves no components.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Events;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.ElectricComponents
{
    /// <summary>
    ///     Handles the event raised when the electrical components are updated
    /// </summary>
    public class ElectricalComponentsChangedEventHandler : INotificationHandler
        <ElectricalComponentsChangedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IElectricComponentsComposer _electricComponentsComposer;

        /// <summary>
        ///     Initializes a new instance of the event handler
        /// </summary>
        /// <param name="electricComponentsComposer">
        ///     The service that converts
        ///     <see cref="IEnumerable{T}" /> of <see cref="IElectricComponent" /> to
        ///     <see cref="ElectricComps" />
        /// </param>
        public ElectricalComponentsChangedEventHandler
            (IAWICCContextResolver ctxResolver,
             IElectricComponentsComposer electricComponentsComposer)
        {
            _ctxResolver =
                ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _electricComponentsComposer = electricComponentsComposer ??
                                          throw new
                                              ArgumentNullException(nameof(electricComponentsComposer));
        }

        ///<inheritdoc />
        public Task Handle
            (ElectricalComponentsChangedEvent notification, CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            // The whole set is removed, whatever it holds, so the result depends only on the
            // event's list and not on earlier contents.
            ctx.ElectricComponents.RemoveRange(ctx.ElectricComponents);
            ctx.ElectricComponents.AddRange
                (_electricComponentsComposer.Decompose(notification.ElectricalComponents));
            return Task.CompletedTask;
        }
    }
}
