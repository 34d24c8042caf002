using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Identity of a dynamic test: the certificate stage, the article tested and the lane and
    /// conveyor it runs on.
    /// </summary>
    public sealed class CertificateTestId : ValueObject, IComparable<CertificateTestId>
    {
        private CertificateTestId()
        {
        }

        private CertificateTestId(CertificateStage stage, string articleId, int laneNumber, int conveyorNumber)
        {
            Stage = stage;
            ArticleId = articleId;
            LaneNumber = laneNumber;
            ConveyorNumber = conveyorNumber;
        }

        public CertificateStage Stage { get; private set; }

        public string ArticleId { get; private set; }

        public int LaneNumber { get; private set; }

        public int ConveyorNumber { get; private set; }

        public static Result<CertificateTestId, IValidationState> Create(CertificateStage stage, string articleId, int laneNumber, int conveyorNumber) =>
            ValidationStateBuilder.Pure(new CertificateTestId(stage, articleId, laneNumber, conveyorNumber));

        public static Result<CertificateTestId, IValidationState> Create(string stage, string articleId, int laneNumber, int conveyorNumber) =>
            CertificateStage.Create(stage).Bind(s => Create(s, articleId, laneNumber, conveyorNumber));

        public int CompareTo(CertificateTestId other)
        {
            if (other is null) return 1;
            var byStage = (Stage?.Id ?? 0).CompareTo(other.Stage?.Id ?? 0);
            if (byStage != 0) return byStage;
            var byArticle = string.CompareOrdinal(ArticleId, other.ArticleId);
            if (byArticle != 0) return byArticle;
            var byConveyor = ConveyorNumber.CompareTo(other.ConveyorNumber);
            return byConveyor != 0 ? byConveyor : LaneNumber.CompareTo(other.LaneNumber);
        }

        public override string ToString() => $"{Stage?.Name}; Article: {ArticleId}; Lane: {LaneNumber}; Conveyor: {ConveyorNumber}";

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Stage;
            yield return ArticleId;
            yield return LaneNumber;
            yield return ConveyorNumber;
        }
    }
}
