using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.TestLoad.Queries
{
    /// <summary>
    /// Запрос данных о тестовой нагрузке для теста Eccentricity
    /// </summary>
    public record GetEccentricityTestLoadQuery(TestPointId PointId)
        : GetTestLoadQuery(PointId);
}
