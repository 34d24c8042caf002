/*
 * Reacts to a created certificate by adding a new Certificate row to the AWICC context. It then
 * stores the certificate's service flags and standard-tolerance flags through the property
 * service. Nothing is awaited or saved here: the handler only stages changes on the context from
 * the resolver and returns a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Converters;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.Certificate
{
    public class CertificateCreatedEventHandler : INotificationHandler<CertificateCreatedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly IMachineTimeProvider _machineTimeProvider;
        private readonly IEnumConverter<Shared.Enums.TemperatureUnitsOfMeasure> _tempConverter;
        private readonly IPropertyService _propertyService;

        /// <summary>
        /// Unlike the other certificate handlers, this constructor does not check its dependencies
        /// for null, so a missing one fails only when Handle uses it.
        /// </summary>
        public CertificateCreatedEventHandler(IAWICCContextResolver ctxResolver, 
            IMachineTimeProvider machineTimeProvider, 
            IEnumConverter<Shared.Enums.TemperatureUnitsOfMeasure> tempConverter,
            IPropertyService propertyService)
        {
            _ctxResolver = ctxResolver;
            _machineTimeProvider = machineTimeProvider;
            _tempConverter = tempConverter;
            _propertyService = propertyService;
        }

        public Task Handle(CertificateCreatedEvent notification, CancellationToken cancellationToken)
        {
            var ctx = _ctxResolver.Get();

            var dto = notification.Awicc;
            
            // The creation time comes from the machine time provider in UTC, not from the event,
            // and the temperature unit is stored as the converter's text form. DoAsFound uses
            // HasFlag, so AsFound combined with any other stage still gives true.
            var cert = new Models.Certificate
            {
                CertificateId = dto.CertificateId,
                CertificateCode = dto.CertificateCode,
                ServiceProvider = dto.ServiceProvider,
                Created = _machineTimeProvider.GetCurrentUtcDateTime(),
                TempUom = _tempConverter.ConvertToString(dto.TemperatureUnitsOfMeasure),
                IncUncInUse = dto.IncludeUncertaintyInUse,
                TempCoeff = dto.TemperatureCoefficient,
                TempRangeOnSite = dto.TemperatureRangeOnSite,
                UseCustomTol = dto.UseCustomTolerance,
                DoAsFound = dto.CertificateStages.HasFlag(Shared.Enums.CertificateStages.AsFound)
            };
            
            ctx.CertificateSet.Add(cert);
            
            
            // Both flag sets are saved under fixed keys, "SERVICE" and "STOLERANCE", and with the
            // same remaining arguments.
            _propertyService.SaveFlag(dto.Services, "SERVICE", ctx, 0, false);
            
            _propertyService.SaveFlag(dto.StandardTolerance, "STOLERANCE", ctx, 0, false);

            return Task.CompletedTask;
        }
    }
}
