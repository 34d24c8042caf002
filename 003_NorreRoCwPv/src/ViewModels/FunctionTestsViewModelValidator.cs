/*
 * Validates the function tests screen. It fails unless IsFocusValid is true, and each system check
 * answer must be something other than PleaseSelect. The metal detector and X-ray answers are
 * checked only when the matching integration flag is set. The remark is required only when
 * OtherEquipment is Yes, and it is capped at 250 characters in every case.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.CwPv.ViewModels
{
    public class FunctionTestsViewModelValidator : MiraCalBaseValidator<FunctionTestsViewModel>
    {
        public FunctionTestsViewModelValidator()
        {
            // Fails on its own whenever IsFocusValid is false, even when every answer below is
            // filled in.
            RuleFor(x => x.IsFocusValid).Equal(true)
                 .WithMessage("AllFieldsRequireVerification");

            // The When condition skips both metal detector rules when IsMetalDetectorIntegrated is
            // false, so an unanswered PleaseSelect is then accepted.
            RuleFor(x => x.ChangesReceivedByMD).NotEqual(Models.SystemCheck.PleaseSelect)
                .When(x => x.IsMetalDetectorIntegrated).WithMessage("EmptyChangesReceivedByMD");

            RuleFor(x => x.LearningProductByMD).NotEqual(Models.SystemCheck.PleaseSelect)
                .When(x => x.IsMetalDetectorIntegrated).WithMessage("EmptyLearningProductByMD");

            // Same pattern as the metal detector rules, but gated by IsXRayIntegrated.
            RuleFor(x => x.ChangesReceivedByXRay).NotEqual(Models.SystemCheck.PleaseSelect)
                .When(x => x.IsXRayIntegrated).WithMessage("EmptyChangesReceivedByXRay");

            RuleFor(x => x.LearningProductByXRay).NotEqual(Models.SystemCheck.PleaseSelect)
                .When(x => x.IsXRayIntegrated).WithMessage("EmptyLearningProductByXRay");

            // The checks from here on have no condition and fail whenever their answer is still
            // PleaseSelect.
            RuleFor(x => x.Feedback).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyFeedback");

            RuleFor(x => x.MeanValueMonitor).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyMeanValueMonitor");

            RuleFor(x => x.AskewDetection).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyAskewDetection");

            RuleFor(x => x.LightBarriers).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyLightBarriers");

            RuleFor(x => x.ProductLengthCheck).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyProductLengthCheck");

            RuleFor(x => x.Interface).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyInterface");

            RuleFor(x => x.AirPressureMonitoring).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyAirPressureMonitoring");

            RuleFor(x => x.SuccessiveErrorDetection).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptySuccessiveErrorDetection");

            RuleFor(x => x.RezeroFaultyOutput).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyRezeroFaultyOutput");

            RuleFor(x => x.Rejection).NotEqual(Models.SystemCheck.PleaseSelect)
                .WithMessage("EmptyRejection");

            // OtherEquipment uses the EmptyConfirmationCheck enum rather than SystemCheck, so its
            // PleaseSelect is a value of a different type.
            RuleFor(x => x.OtherEquipment).NotEqual(Models.EmptyConfirmationCheck.PleaseSelect)
                .WithMessage("EmptyOtherEquipment");

            // Answering Yes for other equipment makes the remark mandatory: a missing or empty remark
            // fails NotNull or Length(1, 250) with its own message.
            RuleFor(x => x.RemarkAndRecommendation).NotNull().WithMessage("RemarkAndRecommendationRequired").Length(1, 250).When(x => x.OtherEquipment == Models.EmptyConfirmationCheck.Yes)
                .WithMessage("RemarkAndRecommendationRequired");

            // Runs whatever OtherEquipment is, so an optional remark may be empty but no longer
            // than 250 characters. With Yes and a 300-character remark, both this rule and the one
            // above fail and each reports its own message.
            RuleFor(x => x.RemarkAndRecommendation).Length(0, 250)
                .WithMessage("RemarkAndRecommendationLength");
        }
    }
}
