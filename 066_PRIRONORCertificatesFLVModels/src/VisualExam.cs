/*
 * Records the visual exam answers for one pass; the certificate holds one instance as found and
 * one as left. Many answers are nullable enums that are null when unset, and several pair with a
 * free-text reason or a date. ClearTest wipes the answers so the exam can be filled in again.
 */
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.FLV.Models
{
    [Serializable]
    public class VisualExam
    {
        public YesNo? MetrologyNotebookPresent { get; set; }
        public YesNo? IssuedNewMetrologyNotebook { get; set; }
        public YesNo? MarkConformAndPresent { get; set; }
        public ConformNonConform? DataPlateStatus { get; set; }
        public DataPlateQuality? QualityOfDataPlate { get; set; }
        public string SoftwareSeal { get; set; }
        public bool IsSoftwareSealNotApplicable { get; set; }
        public SealStatus? SealStatus { get; set; }
        public string SealDetails { get; set; }
        public YesNo? SealsOverlapping { get; set; }
        /// <summary>
        /// OptionalYesNo here allows Na, while SealsOverlapping just above accepts only yes or no.
        /// </summary>
        public OptionalYesNo? MoreThanOneSeal { get; set; }
        public string IdentificationOnSeal { get; set; }
        public YesNo? DeviceConform { get; set; }
        public string DeviceNotConformReason { get; set; }
        public YesNo? DisplayWorking { get; set; }
        /// <summary>
        /// The enum type LastRevisionDate and the DateTime? property below share a name; C# reads
        /// this declaration as the enum, while inside methods the bare name means the property.
        /// </summary>
        public LastRevisionDate? LastRevisionDateCurrent { get; set; }
        public DateTime? LastRevisionDate { get; set; }
        public YesNo? IsDeviceSuitable { get; set; }
        public string DeviceNotSuitableReason { get; set; }
        public YesNo? MinimumNetLoad { get; set; }
        public YesNo? DeviceInstalledAccordance { get; set; }
        public string DeviceInstallNotAccordanceReason { get; set; }
        public OptionalYesNo? DeviceIndication { get; set; }
        public string DeviceIndicationReason { get; set; }
        public StickerOption? StickerPresent { get; set; }
        public DateTime? GreenStickerDate { get; set; }
        public string StickerId { get; set; }
        public OptionalYesNo? GreenStickerCurrent { get; set; }
        public YesNo? IsAdditionalNonConforms { get; set; }
        public List<AdditionalNonConform> AdditionalNonConforms { get; set; }
        public DateTime? LastRepairDate { get; set; }

        public void ClearTest()
        {
            // Strings are cleared to null here, unlike ResultsScreen.Clear, which uses empty
            // strings.
            MetrologyNotebookPresent = null;
            IssuedNewMetrologyNotebook = null;
            MarkConformAndPresent = null;
            DataPlateStatus = null;
            QualityOfDataPlate = null;
            SealStatus = null;
            SealDetails = null;
            SealsOverlapping = null;
            MoreThanOneSeal = null;
            IdentificationOnSeal = null;
            DeviceConform = null;
            DeviceNotConformReason = null;
            DisplayWorking = null;
            LastRevisionDateCurrent = null;
            LastRevisionDate = null;
            IsDeviceSuitable = null;
            DeviceNotSuitableReason = null;
            MinimumNetLoad = null;
            DeviceInstalledAccordance = null;
            DeviceInstallNotAccordanceReason = null;
            DeviceIndication = null;
            DeviceIndicationReason = null;
            StickerPresent = null;
            GreenStickerDate = null;
            StickerId = null;
            GreenStickerCurrent = null;
            IsAdditionalNonConforms = null;
            LastRepairDate = null;
            // Replaced with a new empty list rather than null, so entries can be added right after
            // clearing; the previous list object is left unchanged for anything still holding it.
            AdditionalNonConforms = new List<AdditionalNonConform>();
        }
    }
}
