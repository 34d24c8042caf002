/*
 * Declares FluentValidation rules for the service recommendations view model, and every rule
 * applies only while IsEditingEnabled is true. Each recommendation and equipment answer must be
 * non-null, the free-text recommendation is capped at 45 characters, and the maintenance frequency
 * is required only when more preventative maintenance visits is answered Yes.
 */
#region

using FluentValidation;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;

#endregion

namespace NorreRo.CLV.ViewModels {
    public class ServiceRecommendationsViewModelValidator : MiraCalBaseValidator<ServiceRecommendationsViewModel> {
        public ServiceRecommendationsViewModelValidator() {
            // The When condition guards the NotNull before it, so with editing disabled a null
            // answer passes without an error.
            this.RuleFor(x => x.NeedsJackAndGrease).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsJackAndGreaseRequired");
            this.RuleFor(x => x.NeedsPowerWash).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsPowerWashRequired");
            this.RuleFor(x => x.NeedsSandblastAndPaint).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsSandblastAndPaintRequired");
            this.RuleFor(x => x.NeedsPaintTouchup).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsPaintTouchupRequired");
            this.RuleFor(x => x.NeedsGapCoverReplacement).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsGapCoverReplacementRequired");
            this.RuleFor(x => x.NeedsFoundationRepair).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsFoundationRepairRequired");
            this.RuleFor(x => x.NeedsSteelWork).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsSteelWorkRequired");
            this.RuleFor(x => x.NeedsOperatorTraining).NotNull().When(x => x.IsEditingEnabled).WithMessage("NeedsOperatorTrainingRequired");
            this.RuleFor(x => x.UpgradeToPowerCellPDX).NotNull().When(x => x.IsEditingEnabled).WithMessage("UpgradeToPowerCellPDXRequired");
            // Length(0, 45) lets a null value pass, so this field stays optional; only a string of
            // 46 or more characters fails.
            this.RuleFor(x => x.OtherRecommendation).Length(0, 45).When(x => x.IsEditingEnabled).WithMessage("OtherRecommendationLessThan45");
            this.RuleFor(x => x.Indicator).NotNull().When(x => x.IsEditingEnabled).WithMessage("IndicatorRequired");
            this.RuleFor(x => x.LoadCells).NotNull().When(x => x.IsEditingEnabled).WithMessage("LoadCellsRequired");
            this.RuleFor(x => x.LoadCellWiring).NotNull().When(x => x.IsEditingEnabled).WithMessage("LoadCellWiringRequired");
            this.RuleFor(x => x.JunctionBox).NotNull().When(x => x.IsEditingEnabled).WithMessage("JunctionBoxRequired");
            this.RuleFor(x => x.Printer).NotNull().When(x => x.IsEditingEnabled).WithMessage("PrinterRequired");
            this.RuleFor(x => x.Scoreboard).NotNull().When(x => x.IsEditingEnabled).WithMessage("ScoreboardRequired");
            this.RuleFor(x => x.IncreasePreventativeMaintenanceVisits).NotNull().When(x => x.IsEditingEnabled).WithMessage("IncreasePreventativeMaintenanceVisitsRequired");
            // The null check comes before reading Value, so a missing answer skips this rule
            // instead of throwing; the earlier rule on IncreasePreventativeMaintenanceVisits
            // already reports that case. With Yes and editing on, a null frequency fails, while
            // with No it may stay empty.
            this.RuleFor(x => x.PreventativeMaintenanceFrequency).NotNull().When(x => x.IncreasePreventativeMaintenanceVisits != null && x.IncreasePreventativeMaintenanceVisits.Value == YesNoOptions.Yes && x.IsEditingEnabled).WithMessage("PreventativeMaintenanceFrequencyRequired");
            this.RuleFor(x => x.PerformComprehensivePreventativeMaintenance).NotNull().When(x => x.IsEditingEnabled).WithMessage("PerformComprehensivePreventativeMaintenanceRequired");
        }
    }
}
