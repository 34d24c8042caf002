/*
 * Declares FluentValidation rules for the visual exam view model, and each rule names its failure
 * with a short message string. Most properties must simply be answered, while the others are
 * demanded only when a visibility, editing or applicability flag on the model holds, so hidden
 * fields never block validation. One rule attaches a warning severity as custom state instead of
 * being a plain error. All rules are registered in the constructor.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.FLV.Models;
using Severity = PRIRONOR.Certificates.Common.Utils.Severity;

namespace NorreRo.FLV.ViewModels
{
    public class VisualExamViewModelValidator : MiraCalBaseValidator<VisualExamViewModel>
    {
        /// <summary>
        /// Matches only non-empty strings made entirely of 7-bit ASCII characters: "AB-12" passes,
        /// while "Å1" fails.
        /// </summary>
        private const string _softwareSealRegex = @"^[\x00-\x7F]+$";

        public VisualExamViewModelValidator()
        {
            // Only while editing is enabled does this demand that IsFocusValid be exactly true.
            RuleFor(x => x.IsFocusValid).Equal(true).When(x => x.IsEditingEnabled).WithMessage("AllFieldsRequireVerification");
            RuleFor(x => x.MetrologyNotebookPresent).NotEmpty().WithMessage("MetrologyNotebookPresentReq");
            RuleFor(x => x.IssuedNewMetrologyNotebook).NotEmpty().WithMessage("MetrologyNoteBookStatusReq");
            RuleFor(x => x.DataPlateStatus).NotEmpty().WithMessage("DataPlateStatusReq");
            RuleFor(x => x.QualityOfDataPlate).NotEmpty().WithMessage("DataPlateQualityReq");
            RuleFor(x => x.SealsOverlapping).NotEmpty().WithMessage("RuleReqSealsOverlapping");
            // The trailing When covers both NotEmpty and Matches, so the seal is checked only when
            // not-applicable is explicitly false; a null or true flag skips both checks.
            RuleFor(x => x.SoftwareSeal).NotEmpty().WithMessage("SoftwareSealReq")
                .Matches(x => _softwareSealRegex).WithMessage("SoftwareSealInvalidFormat")
                .When(x => x.IsSoftwareSealNotApplicable.HasValue && !x.IsSoftwareSealNotApplicable.Value);
            RuleFor(x => x.SealStatus).NotEmpty().WithMessage("SealStatusReq");
            RuleFor(x => x.MarkConformAndPresent).NotEmpty().When(x => x.IsEuropeanCEVisible && x.MarkConformAndPresentVisible).WithMessage("MarkConformAndPresentRequired");
            // The null check in the condition keeps x.Value from throwing; an answer of No adds a
            // failure whose state is Severity.Warning.
            RuleFor(x => x.MarkConformAndPresent).Must(x => x.Value != YesNo.No).When(x => x.IsEuropeanCEVisible && x.MarkConformAndPresentVisible && x.MarkConformAndPresent != null).WithState(state => Severity.Warning).WithMessage("MarkWillMakeNotConform");
            RuleFor(x => x.MoreThanOneSeal).NotEmpty().WithMessage("MoreThanOneSealReq");
            RuleFor(x => x.IdentificationOnSeal).NotEmpty().WithMessage("IdSealReq");
            // The 10-character limit skips null and the three translated placeholder answers, so
            // those are accepted whatever their length.
            RuleFor(x => x.IdentificationOnSeal).Must(x => x.Length <= 10).When(x => x.IdentificationOnSeal != null
                    && x.IdentificationOnSeal != x.Translations["NoMarkNoSeal"]
                    && x.IdentificationOnSeal != x.Translations["Direct"]
                    && x.IdentificationOnSeal != x.Translations["Pending"]
                ).WithMessage("IdentificationOnSeal10CharachterMax");
            RuleFor(x => x.DeviceConform).NotEmpty().WithMessage("ConformToCertReq");
            RuleFor(x => x.DeviceNotConformReason).NotEmpty().When(x => x.DeviceNotConformReasonRequired).WithMessage("ConformToCertReq");
            RuleFor(x => x.DisplayWorking).NotEmpty().WithMessage("DisplayWorkingReg");
            RuleFor(x => x.LastRevisionDateCurrent).NotEmpty().When(h => h.LastRevisionVisible).WithMessage("LastRevDateOptionReq");
            RuleFor(x => x.LastRevisionDate).NotEmpty().When(x => x.LastRevisionDateVisible).WithMessage("LastRevDateReq");
            // The repair date is required unless the notebook answer is explicitly No, so an
            // unanswered notebook question still requires it.
            RuleFor(x => x.LastRepairDate).NotEmpty().When(x => x.MetrologyNotebookPresent == null || x.MetrologyNotebookPresent.Value != YesNo.No).WithMessage("LastRepairDateReq");
            RuleFor(x => x.IsDeviceSuitable).NotEmpty().WithMessage("DeviceSuitableReq");
            RuleFor(x => x.DeviceNotSuitableReason).NotEmpty().When(x => x.DeviceNotSuitableVisible).WithMessage("DeviceNotSuitableReasonReq");
            RuleFor(x => x.DeviceInstalledAccordance).NotEmpty().WithMessage("DeviceInstalledReq");
            RuleFor(x => x.DeviceInstallNotAccordanceReason).NotEmpty().When(x => x.InstallNotAccordanceReasonVisible).WithMessage("DeviceInstallNotAccordanceReasonReq");
            RuleFor(x => x.DeviceIndication).NotEmpty().WithMessage("DeviceIndicatingReq");
            RuleFor(x => x.DeviceIndicationReason).NotEmpty().When(x => x.DeviceIndicationReasonVisible).WithMessage("DeviceIndicationReasonReq");
            RuleFor(x => x.StickerPresent).NotEmpty().WithMessage("StickerPresentReq");
            RuleFor(x => x.GreenStickerDate).NotEmpty().When(x => x.GreenStickerDateVisible).WithMessage("GreenStickerDateReq");
            // Unlike the green sticker date above, this answer is required with no visibility
            // condition.
            RuleFor(x => x.GreenStickerCurrent).NotEmpty().WithMessage("GreenStickerCurrentReq");
            // The sticker id is demanded only when its field is visible and StickerPresent is Yes;
            // a null StickerPresent skips the rule.
            RuleFor(x => x.StickerId).NotEmpty().When(x => x.StickerIdVisible && x.StickerPresent != null && x.StickerPresent.Value == StickerOption.Yes).WithMessage("GreenStickerCurrentStickerIdReq");
            RuleFor(x => x.IsAdditionalNonConforms).NotEmpty().WithMessage("IsAdditionalNonConformsReq");
        }
    }
}
