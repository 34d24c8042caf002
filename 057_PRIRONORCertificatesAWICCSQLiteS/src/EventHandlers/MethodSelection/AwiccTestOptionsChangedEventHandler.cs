using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.MethodSelection
{
    /// <summary>
    ///     Handles the event raised when the test options are set or changed for the document
    /// </summary>
    public class AwiccTestOptionsChangedEventHandler : INotificationHandler
        <AwiccTestOptionsChangedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IPropertyService _propertyService;

        /// <summary>
        ///     Initializes a new instance of the event handler
        /// </summary>
        /// <param name="ctxResolver">
        ///     The service that provides reference to the
        ///     <see cref="AWICCRootContainer" /> entity corresponding to the
        ///     currently active certificate
        /// </param>
        /// <param name="propertyService">
        ///     The service to manage property-value pairs that represent
        ///     collections on the <see cref="AWICCRootContainer" /> instance
        /// </param>
        public AwiccTestOptionsChangedEventHandler
            (IAWICCContextResolver ctxResolver, IPropertyService propertyService)
        {
            _ctxResolver =
                ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            // The property service is kept but not used in Handle.
            _propertyService = propertyService;
        }

        ///<inheritdoc />
        public Task Handle
            (AwiccTestOptionsChangedEvent notification, CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            var cert = ctx.CertificateSet.FirstOrDefault();

            if (cert == null)
            {
                return Task.CompletedTask;
            }

            cert.IncUncInUse = notification.IncludeUncertaintyInUse;
            // Only the AsFound bit of Stages is persisted. The other stage bits are not stored by
            // this handler.
            cert.DoAsFound = notification.Stages.HasFlag(CertificateStages.AsFound);
            return Task.CompletedTask;
        }
    }
}
