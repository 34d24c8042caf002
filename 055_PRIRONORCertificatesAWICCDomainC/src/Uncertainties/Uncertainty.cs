using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.ReferenceMass.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties
{
    /// <summary>
    /// The certificate's uncertainties: the reference mass of each article (package calibration),
    /// and per stage the mean-error and in-use (weighing, reading) uncertainties of each article on
    /// each lane and conveyor and the uncertainties at calibration of the static tests.
    /// </summary>
    public sealed class Uncertainty : DomainAggregateRoot<Guid>
    {
        private Uncertainty()
        {
        }

        public IReadOnlyDictionary<string, UncertaintyReferenceMass> ReferenceMass { get; private set; } =
            new Dictionary<string, UncertaintyReferenceMass>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyMeanError>> MeanError { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyMeanError>>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>> InUseWeighing { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>> InUseReading { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyInUse>>();

        public IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<UncertaintyAtCalibration>> AtCalibration { get; private set; } =
            new Dictionary<CertificateStage, IReadOnlyCollection<UncertaintyAtCalibration>>();

        /// <summary>No uncertainty calculated yet.</summary>
        public static Uncertainty Create() => new() { Id = Guid.NewGuid() };

        /// <summary>
        /// An article's id changed: its reference mass and its mean-error and in-use results move to
        /// the new id (an existing reference mass under the new id is replaced).
        /// </summary>
        public Result<Unit, IValidationState> UpdateArticleId(string originalArticleId, string newArticleId)
        {
            if (newArticleId == null) throw new ArgumentNullException(nameof(newArticleId));
            if (originalArticleId == newArticleId)
                return ValidationStateBuilder.Pure();

            if (originalArticleId != null && ReferenceMass.TryGetValue(originalArticleId, out var referenceMass))
            {
                var masses = ReferenceMass.Where(x => x.Key != originalArticleId).ToDictionary(x => x.Key, x => x.Value);
                masses[newArticleId] = referenceMass;
                ReferenceMass = masses;
            }

            MeanError = Rename(MeanError, originalArticleId, x => x.ForArticle(newArticleId));
            InUseWeighing = Rename(InUseWeighing, originalArticleId, x => x.ForArticle(newArticleId));
            InUseReading = Rename(InUseReading, originalArticleId, x => x.ForArticle(newArticleId));
            return ValidationStateBuilder.Pure();
        }

        private static IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<T>> Rename<T>(
            IReadOnlyDictionary<CertificateStage, IReadOnlyCollection<T>> results, string articleId, Func<T, T> rename)
            where T : Common.UncertaintyArticle =>
            results.ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<T>)x.Value.Select(u => u.TestedArticle?.Id == articleId ? rename(u) : u).ToList());
    }
}
