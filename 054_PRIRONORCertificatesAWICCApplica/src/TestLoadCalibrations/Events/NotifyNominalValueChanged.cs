using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Events;

/// <summary>
///     Чувствительность: на этапе создания догрузки
/// </summary>
public sealed record NotifyNominalValueChanged(
    decimal NominalValue) : IApplicationEvent;
