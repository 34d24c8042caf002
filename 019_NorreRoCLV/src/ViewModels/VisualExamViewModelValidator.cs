/*
 * Declares the validation rules for the visual exam view model, with one rule per exam field and a
 * message attached to each. Every rule runs only while editing is enabled and the visual exam has
 * not been marked failed, so a read-only view or a failed exam skips all field checks. Most rules
 * require a field to be non-empty. The focus rule instead requires IsFocusValid to equal true.
 * Some rules add one more guard, either the rail-or-vehicle-scale flag or a visibility flag, so
 * fields tied to those flags are only required when the flag is set.
 */
using Castle.Windsor;
using FluentValidation;
using FluentValidation.Results;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Services;
using NorreRo.CLV.Common;
using NorreRo.CLV.Models;
using NorreRo.Core.Models;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Any rule added here should repeat the shared guard, IsEditingEnabled and not
    /// VisualExamFailed. Without that guard, the rule would also report errors on read-only or
    /// failed exams, unlike every existing rule.
    /// </summary>
    public class VisualExamViewModelValidator : MiraCalBaseValidator<VisualExamViewModel>
    {
        /// <summary>
        /// All rules are registered here, and FluentValidation evaluates each When condition per
        /// instance at validation time. NotEmpty fails on null, on an empty or whitespace-only
        /// string, on an empty collection, or on a value type's default. For example, with editing
        /// enabled, the exam not failed and IsRailOrVehicleScale false, AccessToPit and
        /// ApproachDepartureSTP7 are never checked, so a blank value passes. DeviceLevel is still
        /// required in that case. Likewise, RegisterTapeSTP6, PrinterValuesSTP6, PrintNewTicket and
        /// ReceivingElement are only checked while their matching visibility flag is true.
        /// </summary>
        public VisualExamViewModelValidator()
        {
            // Focus/Zoom Rule
            RuleFor(x => x.IsFocusValid).Equal(true).When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("AllFieldsRequireVerification");

            // Access to Pit Rule
            RuleFor(x => x.AccessToPit).NotEmpty().When(x => x.IsRailOrVehicleScale && x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("AccessToPitRequired");

            // STP7: Level of Device Rule
            RuleFor(x => x.DeviceLevel).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("DeviceLevelSTP7Required");

            // STP7: Levers Rule
            RuleFor(x => x.LeversSTP7).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("LeversSTP7Required");

            // STP7: Protected Rule
            RuleFor(x => x.ProtectedSTP7).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("ProtectedSTP7Required");

            // STP7: Approach / Departure Rule
            RuleFor(x => x.ApproachDepartureSTP7).NotEmpty().When(x => x.IsRailOrVehicleScale && x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("ApproachDepartureRequired");

            // STP30: Adjusting Weight Rule
            RuleFor(x => x.AdjustSTP30).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("AdjustingSTP30Required");

            // STP30: Scale Marks Rule
            RuleFor(x => x.ScaleMarksSTP30).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("ScaleMarksSTP30Required");
            
            // STP5: Words Rule
            RuleFor(x => x.WordsSTP5).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("WordsSTP5Required");
            
            // STP25: Return to Zero Rule
            RuleFor(x => x.ReturnToZeroSTP25).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("ReturnToZeroSTP25Required");
            
            // STP5: Display Rule
            RuleFor(x => x.DisplaySTP5).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("DisplaySTP5Required");
            
            // STP5: Display Functions and Indications Rule
            RuleFor(x => x.DisplayIndicationSTP5).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("DisplayIndicationSTP5Required");

            // STP7: Positional Effects Rule
            RuleFor(x => x.PositionedSTP7).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("PositionedSTP7Required");

            // STP6: Printer Present Rule
            RuleFor(x => x.PrinterPresent).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("PrinterPresentRequired");

            // STP6: Register Tape Rule
            RuleFor(x => x.RegisterTapeSTP6).NotEmpty().When(x => x.IsRegisterTapeSTP6Visible && x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("RegisterTapeSTP6Required");

            // STP6: Printer Values Rule
            RuleFor(x => x.PrinterValuesSTP6).NotEmpty().When(x => x.IsPrinterValuesSTP6Visible && x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("PrinterValuesSTP6Required");

            // STP6: Print New Ticket Rule
            RuleFor(x => x.PrintNewTicket).NotEmpty().When(x => x.IsPrintNewTicketVisible && x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("PrintNewTicketRequired");

            // STP7: Receiving Element Operational Rule
            RuleFor(x => x.ReceivingElement).NotEmpty().When(x => x.IsReceivingElementVisible && x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("ReceivingElementRequired");

            // STP3: Marking Permanent
            RuleFor(x => x.MarkingPermanent).NotEmpty().When(x => x.IsEditingEnabled && !x.VisualExamFailed)
                .WithMessage("STP3MarkingRequired");
        }
    }
}
