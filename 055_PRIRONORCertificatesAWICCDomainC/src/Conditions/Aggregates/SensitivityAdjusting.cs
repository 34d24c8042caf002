using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates
{
    /// <summary>
    /// The sensitivity adjustment made (or not) in each stage the certificate performs; a stage's
    /// adjustment is locked once that stage's tests are completed.
    /// </summary>
    public sealed class SensitivityAdjusting : AggregateRoot<string>
    {
        private Dictionary<CertificateStage, Lockable<Maybe<SensitivityAdjustment>>> _adjustments = new();

        private SensitivityAdjusting()
        {
        }

        public IReadOnlyDictionary<CertificateStage, Lockable<Maybe<SensitivityAdjustment>>> Adjustments
        {
            get => _adjustments;
            private set => _adjustments = value.ToDictionary(x => x.Key, x => x.Value);
        }

        public static SensitivityAdjusting Create() => new();

        /// <summary> The stages performed get a (still open) place; stages no longer performed are dropped. </summary>
        public SensitivityAdjusting InStages(IEnumerable<CertificateStage> stages)
        {
            var performed = (stages ?? throw new ArgumentNullException(nameof(stages))).ToList();
            foreach (var stage in _adjustments.Keys.Where(s => !performed.Contains(s)).ToList())
                _adjustments.Remove(stage);
            foreach (var stage in performed.Where(s => !_adjustments.ContainsKey(s)))
                _adjustments[stage] = Lockable.Create(Maybe<SensitivityAdjustment>.None);
            return this;
        }

        /// <summary> The stage's tests are completed: its adjustment can no longer change. </summary>
        public SensitivityAdjusting WithTestsCompleted(CertificateStage stage)
        {
            if (_adjustments.TryGetValue(stage, out var adjustment))
                _adjustments[stage] = Lockable.Create(adjustment.Value, true);
            return this;
        }

        /// <summary>
        /// Records whether, and how, the sensitivity was adjusted in a stage still open.
        /// </summary>
        public Result<Unit, IValidationState> RegisterAdjustment(SensitivityAdjustingCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return CertificateStage.Create(candidate.Stage)
                .Bind(stage => _adjustments.TryGetValue(stage, out var current) && !current.Locked
                    ? ValidationStateBuilder.Pure(stage)
                    : ValidationStateBuilder.Zero<CertificateStage>()
                        .AppendError(SensitivityAdjustingErrors.SensitivityAdjustmentModificationNotAllowed(nameof(Adjustments))))
                .Bind(stage => (candidate.AdjustmentMade
                        ? SensitivityAdjustment.Create(candidate.Adjustment ?? new SensitivityAdjustmentCandidate()).Map(Maybe.From)
                        : ValidationStateBuilder.Pure(Maybe<SensitivityAdjustment>.None))
                    // Only a change is stored and raised: the screen registers each raised change
                    // back into its fields, which send it again unchanged.
                    .TapIf(adjustment => !_adjustments[stage].Value.Equals(adjustment), adjustment =>
                    {
                        _adjustments[stage] = Lockable.Create(adjustment);
                        AddDomainEvent(new SensitivityAdjustmentChanged(stage, adjustment));
                    }))
                .AsUnit();
        }
    }
}
