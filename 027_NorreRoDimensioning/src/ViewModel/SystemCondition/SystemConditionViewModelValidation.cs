/*
 * Validates a system-condition view model with FluentValidation rules registered once in the
 * constructor. The last-performed date gets a staleness check and a range check with a translated
 * message, and each inspection field must be non-null, reported under the MissingValueValidation
 * key.
 */
using FluentValidation;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel.SystemCondition
{
    public class SystemConditionViewModelValidation : DimensioningBaseTestValidator<SystemConditionViewModel>
    {
        /// <summary>
        /// Inclusive upper and lower bounds for the range check, also placed into the translated
        /// range message, so changing them changes both the test and the text.
        /// </summary>
        private readonly System.DateTime LastPerformedMaxDate;
        private readonly System.DateTime LastPerformedMinDate;

        public SystemConditionViewModelValidation()
        {
            this.LastPerformedMaxDate = new System.DateTime(9999, 12, 31, 23, 59, 59);
            this.LastPerformedMinDate = new System.DateTime(1753, 1, 1);
            // The first Must ignores the date itself: it passes unless the view model flags the
            // date as needing an update and it has not been updated. The second Must fails on null
            // or on a date outside the two bounds. Under FluentValidation's default cascade both
            // Must checks run, so a date can fail twice. The message is built by looking up the
            // LastPerformedDateRangeValidation template in the view model's translations and
            // formatting it with the min and max dates as arguments {0} and {1}.
            base.RuleFor(x => x.LastPerformedDate)
                .Must((vm, p) => !vm.LastPerformedDateNeedsUpdate || vm.LastPerformedDateUpdated)
                .WithMessage("PleaseUpdateLastPerformedDateToAppropriate")
                .Must((vm, p) => p.HasValue && (p.Value >= this.LastPerformedMinDate) && (p.Value <= this.LastPerformedMaxDate))
                .WithMessage("{0}", new System.Func<SystemConditionViewModel, object>[] { vm => string.Format(((ObservableDictionary<string, string>) vm.Translations)["LastPerformedDateRangeValidation"], this.LastPerformedMinDate, this.LastPerformedMaxDate) });
            // From here on, each rule only requires a non-null value, so any non-null value
            // passes.
            base.RuleFor(x => x.SupportStructureSupportStand).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.SupportStructureFoundation).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.OutboundConveyorRollers).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.OutboundConveyorLevelness).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.OutboundConveyorBelt).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.OutboundConveyorPhotoEyes).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfaceVibration).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfaceTable).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfaceRollers).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfaceLevelness).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfaceDimZoneOutline).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfaceConveyorBelt).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.MeasuringSurfacePhotoEyes).NotNull().WithMessage("MissingValueValidation");
            // This repeats the LastPerformedDate property, so a null date also fails this rule,
            // alongside the range rule above.
            base.RuleFor(x => x.LastPerformedDate).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.InboundConveyorRollers).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.InboundConveyorLevelness).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.InboundConveyorBelt).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.InboundConveyorPhotoEyes).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.HandheldBarcodeReaderDevice).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.HandheldBarcodeReaderCables).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerWindowGlass).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerIndicatorScreen).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerIndicatorKeypad).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerIndicatorCables).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerCables).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerEncoder).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.DimensionerAlignment).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.AuxiliaryOutputsTrafficUninterruptedPowerSupport).NotNull().WithMessage("MissingValueValidation");
            base.RuleFor(x => x.AuxiliaryOutputsTrafficLights).NotNull().WithMessage("MissingValueValidation");
            // FluentValidation runs rules in the order they are registered, so adding a field here
            // puts its error last in the results.
            base.RuleFor(x => x.AuxiliaryOutputsEmergencyStop).NotNull().WithMessage("MissingValueValidation");
        }
    }
}
