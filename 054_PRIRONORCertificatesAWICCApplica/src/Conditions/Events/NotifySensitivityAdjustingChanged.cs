/*
 * Event record carrying one SensitivityAdjustingDto, published through MediatR.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Events;

using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

using MediatR;
/// <summary>
/// INotification lets MediatR publish it to zero or more handlers.
/// </summary>
public sealed record NotifySensitivityAdjustingChanged(SensitivityAdjustingDto Adjustment) : IApplicationEvent, INotification;
