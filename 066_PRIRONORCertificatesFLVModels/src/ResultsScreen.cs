/*
 * Holds the results section answers: next inspection date, retention flag, sticker serial, seal
 * counts, comments, sticker kind and size, and applicant details.
 */
using System;

namespace PRIRONOR.Certificates.FLV.Models
{
    [Serializable]
    public class ResultsScreen
    {
        #region Results section
        public DateTime? NextInspectionDate { get; set; }
        public bool RetainFieldsForNextInspection { get; set; }
        public string StickerSerialNumber { get; set; }
        public int? SealPlasticMetal { get; set; }
        public int? SealSticker { get; set; }
        public string CommentsSection { get; set; }
        public StickerType? StickerType { get; set; }
        public StickerSize? StickerSize { get; set; }
        public YesNo? IsInspectionApplicantCustomer { get; set; }
        public string ApplicantAddress { get; set; }
        #endregion

        /// <summary>
        /// Text fields go back to empty strings and nullable answers to null, so a cleared screen
        /// shows blanks; RetainFieldsForNextInspection returns to false.
        /// </summary>
        public void Clear()
        {
            NextInspectionDate = null;
            RetainFieldsForNextInspection = false;
            StickerSerialNumber = string.Empty;
            SealPlasticMetal = null;
            CommentsSection = string.Empty;
            StickerType = null;
            IsInspectionApplicantCustomer = null;
            ApplicantAddress = string.Empty;

        }
    }
}
