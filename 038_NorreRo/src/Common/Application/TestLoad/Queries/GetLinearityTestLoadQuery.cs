using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.TestLoad.Queries
{
    /// <summary>
    /// Запрос данных о тестовой нагрузке для теста Linearity
    /// </summary>
    public record GetLinearityTestLoadQuery(TestPointId PointId)
        : GetTestLoadQuery(PointId);
}
