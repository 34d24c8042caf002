/*
 * Collects the visual exam answers that count as nonconformities, yielding one identifier per
 * failed check in a fixed order. Each check is a small extension on a nullable answer. Most of
 * them treat only one explicit answer as nonconform, so an unanswered null passes. The mark check
 * and the revision date check also look at the certificate's inspection type and device.
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;

namespace NorreRo.FLV.ViewModels
{
    internal static class VisualExamExtensions
    {
        /// <summary>
        /// As an iterator, this runs nothing until it is enumerated, so a null exam throws only
        /// then. Each enumeration re-evaluates the checks against the current values.
        /// </summary>
        public static IEnumerable<string> GetNonConformities(
            this VisualExam visualExam,
            IFLVCertificate fLVCertificate)
        {
            // A nonconformity is reported when this returns true, which happens when no notebook
            // was present and no new one was issued.
            if (visualExam.IssuedNewMetrologyNotebook.IsIssuedNewMetrologyNotebookConform(
                visualExam.MetrologyNotebookPresent))
            {
                yield return nameof(VisualExam.IssuedNewMetrologyNotebook);
            }

            if (visualExam.DataPlateStatus.IsDataPlateStatusNonConform())
            {
                yield return nameof(VisualExam.DataPlateStatus);
            }

            if (visualExam.SealStatus.IsSealStatusNonConform())
            {
                yield return nameof(VisualExam.SealStatus);
            }

            if (visualExam.MoreThanOneSeal.IsMoreThanOneSealNonConform())
            {
                yield return nameof(VisualExam.MoreThanOneSeal);
            }

            if (visualExam.DeviceConform.IsDeviceNonConform())
            {
                yield return nameof(VisualExam.DeviceConform);
            }

            if (visualExam.DisplayWorking.IsDisplayWorkingNonConform())
            {
                yield return nameof(VisualExam.DisplayWorking);
            }

            if (visualExam.LastRevisionDateCurrent.IsLastRevisionDateNonConform(fLVCertificate))
            {
                // The last two checks yield fixed strings that differ from their property names.
                yield return "LastRevisionDate";
            }

            if (visualExam.MarkConformAndPresent.IsMarkConformAndPresentNonConform(fLVCertificate))
            {
                yield return "CeMarkConformAndPresent";
            }
        }

        /// <summary>
        /// True only when both answers are an explicit No; null on either side gives false.
        /// </summary>
        public static bool IsIssuedNewMetrologyNotebookConform(
            this YesNo? issuedNewMetrologyNotebook,
            YesNo? metrologyNotebookPresent)
            => metrologyNotebookPresent == YesNo.No && issuedNewMetrologyNotebook == YesNo.No;

        public static bool IsDataPlateStatusNonConform(
            this ConformNonConform? dataPlateStatus) =>
            dataPlateStatus == ConformNonConform.NonConform;

        /// <summary>
        /// Unlike the other checks, an unanswered null counts as nonconform here whenever the mark
        /// question is visible.
        /// </summary>
        public static bool IsMarkConformAndPresentNonConform(
            this YesNo? markConformAndPresent,
            IFLVCertificate fLVCertificate) =>
            fLVCertificate.MarkConformAndPresentVisible() && markConformAndPresent != YesNo.Yes;

        public static bool IsSealStatusNonConform(
            this SealStatus? sealStatus) =>
            sealStatus == SealStatus.NonConform;

        public static bool IsMoreThanOneSealNonConform(
            this OptionalYesNo? moreThanOneSeal) =>
            moreThanOneSeal == OptionalYesNo.Yes;

        public static bool IsDeviceNonConform(
            this YesNo? deviceConform) =>
            deviceConform == YesNo.No;

        public static bool IsDisplayWorkingNonConform(
            this YesNo? displayWorking) =>
            displayWorking == YesNo.No;

        public static bool IsDeviceSuitableNonConform(
            this YesNo? isDeviceSuitable) =>
            isDeviceSuitable == YesNo.No;

        public static bool IsDeviceInstalledAccordanceNonConform(
            this YesNo? deviceInstalledAccordance) =>
            deviceInstalledAccordance == YesNo.No;

        /// <summary>
        /// Only a revision older than seven years on a subsequent inspection is checked. It fails
        /// when the largest max capacity, converted to kilograms, exceeds 5: a capacity converting
        /// to 6 kg fails, and exactly 5 kg passes.
        /// </summary>
        public static bool IsLastRevisionDateNonConform(
            this LastRevisionDate? lastRevisionDateSelection,
            IFLVCertificate fLVCertificate)
        {
            if (lastRevisionDateSelection == LastRevisionDate.MoreThan7Years
                && fLVCertificate.InspectionData.InspectionType == TypeOfInspection.Subsequent)
            {
                return UnitConversionInstance.WeightConverter.Convert(
                    fLVCertificate.Device.GetBiggestFromMaxCapacity(),
                    fLVCertificate.Device.UnitOfMeasure,
                   WeightUnit.KilloGram) > 5;
            }

            return false;
        }

        /// <summary>
        /// Visible for every inspection type except Market and Putting. With no inspection data
        /// both comparisons are true, so the question counts as visible.
        /// </summary>
        public static bool MarkConformAndPresentVisible(
            this IFLVCertificate fLVCertificate) =>
            fLVCertificate.InspectionData?.InspectionType != TypeOfInspection.Market &&
            fLVCertificate.InspectionData?.InspectionType != TypeOfInspection.Putting;
    }
}
