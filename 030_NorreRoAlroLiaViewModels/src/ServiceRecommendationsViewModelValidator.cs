/*
 * Declares FluentValidation rules for a service recommendations view model. The constructor
 * registers one rule per property. Nearly all of them only require that a value is set, one caps
 * the length of a free-text note, and one requirement depends on another answer. Each failure
 * reports the message string given to its WithMessage.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.AlroLia.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;


namespace NorreRo.AlroLia.ViewModels
{
    public class ServiceRecommendationsViewModelValidator : MiraCalBaseValidator<ServiceRecommendationsViewModel>
    {
        public ServiceRecommendationsViewModelValidator()
        {
            // NotNull is the only check on these answers, so any value that is set passes and only
            // an unset (null) answer fails.
            RuleFor(x => x.NeedsJackAndGrease)
                .NotNull()
                .WithMessage("NeedsJackAndGreaseRequired");

            RuleFor(x => x.NeedsPowerWash)
                .NotNull()
                .WithMessage("NeedsPowerWashRequired");

            RuleFor(x => x.NeedsSandblastAndPaint)
                .NotNull()
                .WithMessage("NeedsSandblastAndPaintRequired");

            RuleFor(x => x.NeedsPaintTouchup)
                .NotNull()
                .WithMessage("NeedsPaintTouchupRequired");

            RuleFor(x => x.NeedsGapCoverReplacement)
                .NotNull()
                .WithMessage("NeedsGapCoverReplacementRequired");

            RuleFor(x => x.NeedsFoundationRepair)
                .NotNull()
                .WithMessage("NeedsFoundationRepairRequired");

            RuleFor(x => x.NeedsSteelWork)
                .NotNull()
                .WithMessage("NeedsSteelWorkRequired");

            RuleFor(x => x.NeedsOperatorTraining)
                .NotNull()
                .WithMessage("NeedsOperatorTrainingRequired");

            RuleFor(x => x.UpgradeToPowerCellPDX)
                .NotNull()
                .WithMessage("UpgradeToPowerCellPDXRequired");

            // Length ignores null, so leaving the note out is allowed, and an empty string passes
            // as length 0; a 45-character note passes and a 46-character one fails with this
            // message.
            RuleFor(x => x.OtherRecommendation)
                .Length(0, 45)
                .WithMessage("OtherRecommendationLessThan45");

            RuleFor(x => x.Indicator)
                .NotNull()
                .WithMessage("IndicatorRequired");

            RuleFor(x => x.LoadCells)
                .NotNull()
                .WithMessage("LoadCellsRequired");

            RuleFor(x => x.LoadCellWiring)
                .NotNull()
                .WithMessage("LoadCellWiringRequired");

            RuleFor(x => x.JunctionBox)
                .NotNull()
                .WithMessage("JunctionBoxRequired");

            RuleFor(x => x.Printer)
                .NotNull()
                .WithMessage("PrinterRequired");

            RuleFor(x => x.Scoreboard)
                .NotNull()
                .WithMessage("ScoreboardRequired");

            RuleFor(x => x.IncreasePreventativeMaintenanceVisits)
                .NotNull()
                .WithMessage("IncreasePreventativeMaintenanceVisitsRequired");

            // The frequency is required only when the visits answer is Yes. With No it may stay
            // null, and with no answer the rule above already fails while this one is skipped. The
            // null test comes first so Value is never read from an empty nullable.
            RuleFor(x => x.PreventativeMaintenanceFrequency)
                .NotNull()
                .When(x => x.IncreasePreventativeMaintenanceVisits != null && x.IncreasePreventativeMaintenanceVisits.Value == YesNoOptions.Yes)
                .WithMessage("PreventativeMaintenanceFrequencyRequired");

            // The When above is attached only to its own RuleFor chain, so this requirement holds
            // whatever the visits answer is.
            RuleFor(x => x.PerformComprehensivePreventativeMaintenance)
                .NotNull()
                .WithMessage("PerformComprehensivePreventativeMaintenanceRequired");
        }
    }
}
