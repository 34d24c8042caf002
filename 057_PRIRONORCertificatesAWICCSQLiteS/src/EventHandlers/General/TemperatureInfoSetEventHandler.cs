using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.General
{
    /// <summary>
    ///     Handles the event raised when AWICC temperature info is set/updated for the document
    /// </summary>
    public class TemperatureInfoSetEventHandler : INotificationHandler<TemperatureInfoSetEvent>
    {
        private readonly IEnumConverter<TemperatureUnitsOfMeasure> _tempConverter;
        private readonly IAWICCContextResolver _ctxResolver;

        /// <summary>
        ///     Initializes an instance of the event handler
        /// </summary>
        /// <param name="ctxResolver">
        ///     The service that provides reference to the
        ///     <see cref="AWICCRootContainer" /> entity corresponding to the
        ///     currently active certificate
        /// </param>
        /// <param name="tempConverter">The converter to process <see cref="TemperatureUnitsOfMeasure"/></param>
        public TemperatureInfoSetEventHandler
            (IAWICCContextResolver ctxResolver,
             IEnumConverter<TemperatureUnitsOfMeasure> tempConverter)
        {
            _ctxResolver =
                ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _tempConverter = tempConverter;
        }

        public Task Handle
            (TemperatureInfoSetEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();
            // Temperature info lives on the single certificate row. If none exists yet, the event
            // is ignored.
            var cert = ctx.CertificateSet.FirstOrDefault();

            if (cert == null)
            {
                return Task.CompletedTask;
            }

            cert.TempCoeff = notification.TemperatureCoefficient;
            cert.TempRangeOnSite = notification.TemperatureRangeOnSite;
            // The unit is stored as the converter's string form, so reading it back needs the same
            // converter mapping.
            cert.TempUom = _tempConverter.ConvertToString(notification.UnitsOfMeasure);
            return Task.CompletedTask;
        }
    }
}
