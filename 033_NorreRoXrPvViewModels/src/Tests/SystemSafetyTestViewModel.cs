/*
 * Holds the answers for a system safety checklist reading and the FluentValidation rules that
 * require each of them. The view model wraps a ChecklistTestViewModel, passed to its base class,
 * and exposes eleven pass/fail selections. The validator has one NotNull rule for each of these
 * selections, each with its own message string. A selection left null fails only its own rule, so
 * a form missing two answers reports two messages.
 */
namespace NorreRo.XrPv.ViewModels.Tests
{
    using FluentValidation;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.XrPv;
    using XrPvEnums = PRIRONOR.Certificates.XrPv.XrPvEnums;

    public class SystemSafetyChecklistViewModel : XrPvBaseReadingViewModel<ChecklistTestViewModel>
    {
        /// <summary>
        /// The test view model goes straight to the base constructor, and the selections start
        /// unset until they are assigned.
        /// </summary>
        public SystemSafetyChecklistViewModel(ChecklistTestViewModel testViewModel) : base(testViewModel)
        {
        }

        /// <summary>
        /// A null selection means nothing has been chosen yet, which the validator below rejects.
        /// </summary>
        public EnumListItem<XrPvEnums.PassFailOptions> AcPowerInputTest { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> DcPowerInputTest { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> SafetyInterlockTest { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> PCPODTest { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> EmergencyStop { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> WarningLabelsPresent { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> LampStackTest { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> ApertureInterlock { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> BeamAlignment { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> XRaySetAFeedback { get; set; }

        public EnumListItem<XrPvEnums.PassFailOptions> XRaySetBFeedback { get; set; }
    }

    /// <summary>
    /// Pairs with SystemSafetyChecklistViewModel above, so its property names must match the view
    /// model's properties exactly.
    /// </summary>
    public class SystemSafetyChecklistViewModelValidator : XrPvReadingValidator<SystemSafetyChecklistViewModel, ChecklistTestViewModel>
    {
        public SystemSafetyChecklistViewModelValidator()
        {
            // A Fail selection is non-null and passes this rule, so a reading can be valid while
            // reporting failures.
            RuleFor(x => x.AcPowerInputTest).NotNull()
                .WithMessage("ACPowerInputTestRequired");
            RuleFor(x => x.DcPowerInputTest).NotNull()
                .WithMessage("DCPowerInputTestRequired");
            RuleFor(x => x.SafetyInterlockTest).NotNull()
                .WithMessage("SafetyInterlockTestRequired");
            RuleFor(x => x.PCPODTest).NotNull()
                .WithMessage("PCPODTestRequired");
            RuleFor(x => x.EmergencyStop).NotNull()
                .WithMessage("EmergencyStopRequired");
            RuleFor(x => x.WarningLabelsPresent).NotNull()
                .WithMessage("WarningLabelsPresentRequired");
            RuleFor(x => x.LampStackTest).NotNull()
                .WithMessage("LampStackTestRequired");
            RuleFor(x => x.ApertureInterlock).NotNull()
                .WithMessage("ApertureInterlockRequired");
            RuleFor(x => x.BeamAlignment).NotNull()
                .WithMessage("BeamAlignmentRequired");
            // Sets A and B have separate rules so the message says which one lacks a feedback
            // result.
            RuleFor(x => x.XRaySetAFeedback).NotNull()
                .WithMessage("XRaySetAFeedbackRequired");
            RuleFor(x => x.XRaySetBFeedback).NotNull()
                .WithMessage("XRaySetBFeedbackRequired");
        }
    }
}
