using MediatR;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events;

/// <summary>
/// Событие, которое возникает, когда тест чистоты хода заполнен.
/// </summary>
public class EccentricityTestSetEvent : INotification
{
    /// <summary>
    /// Тест чистоты хода.
    /// </summary>
    public EccentricityTestDto Test { get; init; }
}
