using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.TestLoad.Queries
{
    /// <summary>
    /// Запрос данных о тестовой нагрузке для теста Repeatability
    /// </summary>
    public record GetRepeatabilityTestLoadQuery(TestPointId PointId)
        : GetTestLoadQuery(PointId);
}
