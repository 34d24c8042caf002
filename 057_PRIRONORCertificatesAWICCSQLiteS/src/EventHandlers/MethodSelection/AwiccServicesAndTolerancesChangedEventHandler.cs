using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.MethodSelection
{
    /// <summary>
    ///     Handles the event raised when user makes <see cref="AWICC.SharedTypes.AwiccServices" />
    ///     and/or <see cref="AWICC.SharedTypes.AwiccStandardTolerance" /> flags changes
    /// </summary>
    public class AwiccServicesAndTolerancesChangedEventHandler : INotificationHandler
        <AwiccServicesAndTolerancesChangedEvent>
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
        public AwiccServicesAndTolerancesChangedEventHandler
            (IAWICCContextResolver ctxResolver, IPropertyService propertyService)
        {
            _ctxResolver =
                ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _propertyService = propertyService ??
                               throw new
                                   ArgumentNullException(nameof(propertyService));
        }

        ///<inheritdoc />
        public Task Handle
            (AwiccServicesAndTolerancesChangedEvent notification,
             CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            // Method selection lives on the single certificate row. If none exists, the flags are
            // not stored either, because the early return skips them.
            var cert = ctx.CertificateSet.FirstOrDefault();

            if (cert == null)
            {
                return Task.CompletedTask;
            }

            cert.UseCustomTol = notification.UseCustomTolerance;
            // Flags enums are saved as property-value entries under fixed keys. These key strings
            // are part of the stored format.
            _propertyService.SaveFlag(notification.Services, "SERVICE", ctx);
            _propertyService.SaveFlag(notification.StandardTolerance, "STOLERANCE", ctx);
            return Task.CompletedTask;
        }
    }
}
