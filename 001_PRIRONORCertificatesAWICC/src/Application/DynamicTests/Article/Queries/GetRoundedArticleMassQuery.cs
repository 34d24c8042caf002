namespace PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries
{
    using MediatR;

    /// <summary>
    /// Запрос округления массы изделия.
    /// </summary>
    public class GetRoundedArticleMassQuery : IRequest<RoundedArticleMassResponse>
    {
        /// <summary>
        /// Значение массы изделия.
        /// </summary>
        public decimal ArticleMass { get; set; }
    }

    /// <summary>
    /// Информация округлённой массы изделия.
    /// </summary>
    public class RoundedArticleMassResponse
    {
        /// <summary>
        /// Значение округлённой массы изделия.
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// Количество цифр после запятой округления Value.
        /// </summary>
        public int DecimalDigits { get; set; }
    }
}
