/*
 * Turns a domain SensitivityAdjustmentChanged event into an application-level
 * NotifySensitivityAdjustingChanged carrying a DTO. The stage and the optional adjustment are
 * paired, mapped to a read model, then mapped again to the DTO, so the mapper must support both
 * conversions. All work is synchronous, and the handler returns an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Events.Handlers
{
    public sealed class SensitivityAdjustmentChangedHandler : INotificationHandler<SensitivityAdjustmentChanged>
    {
        private readonly IApplicationEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        
        public SensitivityAdjustmentChangedHandler(
                IApplicationEventDispatcher dispatcher, 
                ITypeMapper mapper)
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task Handle(SensitivityAdjustmentChanged notification, CancellationToken cancellationToken)
        {
            // Unlike an async handler, this null check throws directly to the caller instead of
            // through the returned task.
            if (notification == null)
            {
                throw new ArgumentNullException(nameof(notification));
            }

            // The adjustment stays wrapped in Maybe, so a change with no adjustment is still
            // published; how the empty case appears in the DTO is left to the mapping.
            var changeToPublish = new KeyValuePair<CertificateStage, Maybe<SensitivityAdjustment>>(
                    notification.Stage, 
                    notification.Adjustment);

            var model = _mapper.Map<KeyValuePair<CertificateStage, Maybe<SensitivityAdjustment>>, SensitivityAdjustmentReadModel>(
                    changeToPublish);
            
            var dto = _mapper.Map<SensitivityAdjustmentReadModel, SensitivityAdjustingDto>(model);

            _dispatcher.Dispatch(new NotifySensitivityAdjustingChanged(dto));
            
            return Task.CompletedTask;
        }
    }
}
