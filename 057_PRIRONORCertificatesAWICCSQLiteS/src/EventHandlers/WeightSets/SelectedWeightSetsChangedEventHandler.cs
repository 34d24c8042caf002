/*
 * Replaces the stored weight-set selection with the sets carried by a
 * SelectedWeightSetsChangedEvent. Handle clears the context's weight-set items and selected weight
 * sets. It then adds one SelectedWeightSet for each incoming WeightSetDto, built by the injected
 * WeightSetDto-to-SelectedWeightSet mapper.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using MediatR;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.EventHandlers.WeightSets
{
    /// <summary>
    /// Events Handler for <see cref="SelectedWeightSetsChangedEvent"/>
    /// </summary>
    public class SelectedWeightSetsChangedEventHandler
        : INotificationHandler<SelectedWeightSetsChangedEvent>
    {
        private readonly IAWICCContextResolver _ctxResolver;
        private readonly ITypeMapper<WeightSetDto, SelectedWeightSet> _typeMapper;

        public SelectedWeightSetsChangedEventHandler(
            IAWICCContextResolver ctxResolver,
            ITypeMapper<WeightSetDto, SelectedWeightSet> typeMapper)
        {
            _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
            _typeMapper = typeMapper;
        }
        #region Implementation of INotificationHandler<in SelectedWeightSetsChangedEvent>

        public Task Handle(SelectedWeightSetsChangedEvent notification, CancellationToken cancellationToken)
        {
            AWICCRootContainer ctx = _ctxResolver.Get();
            // Items are cleared from their own set as well as the selected sets, so no item row
            // from the previous selection is left. An empty event list leaves both sets empty.
            ctx.WeightSetItemSet.RemoveRange(ctx.WeightSetItemSet);
            ctx.SelectedWeightSetSet.RemoveRange(ctx.SelectedWeightSetSet);
            foreach (WeightSetDto weightSetDto in notification.SelectedWeightSets)
            {
                // Incoming sets are added in event order, and each mapped set carries its weights
                // in its Weights collection.
                ctx.SelectedWeightSetSet.Add(_typeMapper.Map(weightSetDto));
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}
