using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates
{
    /// <summary>
    /// The photo eyes of each lane for one certificate stage, keyed by the stage.
    /// </summary>
    public sealed class PhotoEyes : DomainAggregateRoot<CertificateStage>
    {
        private List<PhotoEye> _photoEyes = new();

        private PhotoEyes()
        {
        }

        private PhotoEyes(CertificateStage stage, IEnumerable<PhotoEye> photoEyes)
        {
            Id = stage;
            _photoEyes = photoEyes.ToList();
        }

        public IReadOnlyCollection<PhotoEye> PhotoEyeList
        {
            get => _photoEyes;
            private set => _photoEyes = (value ?? Enumerable.Empty<PhotoEye>()).ToList();
        }

        public static Result<PhotoEyes, IValidationState> Create(PhotoEyesCandidate candidate) =>
            Validate(candidate)
                .Bind(() => CertificateStage.Create(candidate.Stage))
                .Map(stage => new PhotoEyes(stage, Lanes(candidate)
                    .Select(x => PhotoEye.Create(x, candidate.IsCompleted, candidate.DimensionUnitOfMeasure).Value)));

        /// <summary>
        /// Updates the lanes that are there and adds the others.
        /// </summary>
        public Result<Unit, IValidationState> UpdatePhotoEyes(PhotoEyesCandidate candidate) =>
            Validate(candidate)
                .Tap(() =>
                {
                    foreach (var lane in Lanes(candidate))
                    {
                        var photoEye = _photoEyes.FirstOrDefault(x => x.Id == lane.LaneNumber);
                        if (photoEye == null)
                            _photoEyes.Add(PhotoEye.Create(lane, candidate.IsCompleted, candidate.DimensionUnitOfMeasure).Value);
                        else
                            photoEye.Update(lane, candidate.IsCompleted, candidate.DimensionUnitOfMeasure);
                    }
                });

        /// <summary>
        /// The stage is a certificate stage and every lane's photo eyes pass their rules.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(PhotoEyesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrors(CertificateStage.Create(candidate.Stage).AsUnit())
                .AppendErrors(Lanes(candidate)
                    .Select(x => PhotoEye.Validate(x, candidate.IsCompleted, candidate.DimensionUnitOfMeasure))
                    .Where(x => x.IsFailure)
                    .SelectMany(x => x.Error.ToErrors())
                    .ToList());
        }

        private static IEnumerable<PhotoEyeCandidate> Lanes(PhotoEyesCandidate candidate) =>
            candidate.PhotoEyes ?? Enumerable.Empty<PhotoEyeCandidate>();
    }
}
