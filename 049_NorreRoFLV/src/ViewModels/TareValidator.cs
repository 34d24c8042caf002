/*
 * Validates a tare test view model with FluentValidation, turning each failed rule into a short
 * message identifier. The applied weight, delta and indication checks run only when NaChecked is
 * false. The result check depends only on the tare type, so for manual and preset tare a failed
 * result is reported even when NaChecked is set.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Severity = PRIRONOR.Certificates.Common.Utils.Severity;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// WeightApplied carries two independent rules, so the range message and the readability
    /// message can appear together. Delta is required only while DeltaVisible is true. The negative
    /// indication rule uses GreaterThanOrAlmostEqual rather than a strict comparison and is tagged
    /// MessageType.Info, whereas a failed result is tagged Severity.Error. Tare types other than
    /// manual and preset get no result rule.
    /// </summary>
    public class TareValidator : MiraCalBaseValidator<TareViewModel>
    {
        /// <summary>
        /// Validation rules for the tare test.
        /// </summary>
        public TareValidator()
        {
            // WeightApplied
            RuleFor(x => x.WeightApplied)
                .Must((vm, x) => vm.WeightAppliedInRange(x))
                .When(x => !x.NaChecked)
                .WithMessage("WeightAppliedNotInRange");

            // Delta
            RuleFor(x => x.Delta)
                .NotNull()
                .When(x =>
                    x.DeltaVisible
                    && !x.NaChecked)
                .WithMessage("DeltaReq");

            // WeightAppliedTooFine
            RuleFor(x => x.WeightApplied)
                .Must((vm, x) => !vm.IsFinerThanReadability(x))
                .When(x => !x.NaChecked)
                .WithMessage("WeightAppliedTooFine");

            // NegativeIndication
            RuleFor(x => x.Indication)
                .Must((_, val) => val.GreaterThanOrAlmostEqual(0))
                .When(x => !x.NaChecked)
                .WithState(x => MessageType.Info)
                .WithMessage("NegativeIndication");

            // Manual tare accuracy fail non conform
            When(x => x.TareType == TareType.Manual,
                () =>
                {
                    // Result Accuracy fault
                    RuleFor(x => x.Result)
                        .Must(result => result != IndicationResult.Failed)
                        .WithState(state => Severity.Error)
                        .WithMessage("ManualTareAccuracyFailNonConform");
                });

            // Preset tare accuracy fail non conform
            When(x => x.TareType == TareType.Preset,
                () =>
                {
                    // Result Accuracy fault
                    RuleFor(x => x.Result)
                        .Must(result => result != IndicationResult.Failed)
                        .WithState(state => Severity.Error)
                        .WithMessage("PresetTareAccuracyFailNonConform");
                });
        }
    }
}
