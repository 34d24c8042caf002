/*
 * Carries one correction factor indication: its weight, as found and as left values and
 * recommended factor. It also holds the article and package it belongs to, and flags for what may
 * be done to it.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos
{
    public class CorrectionFactorIndicationDto
    {
        public Guid Id { get; set; }
        public Lockable<Numeric?> Weight { get; set; }
        public Lockable<Numeric?> AsLeftValue { get; set; }
        /// <summary>
        /// Unlike the weight and the as found and as left values, this one is not Lockable.
        /// </summary>
        public Numeric? RecommendedCorrectionFactor { get; set; }
        public Lockable<Numeric?> AsFoundValue { get; set; }
        public string CertificateStage { get; set; }
        public string ArticleName { get; set; }
        public string ArticleId { get; set; }
        public string PackageName { get; set; }
        /// <summary>
        /// These flags only carry values set by whoever fills the object; nothing in this class
        /// derives them.
        /// </summary>
        public bool FillAsLeftEnabled { get; set; }
        public bool ClearAsLeftEnabled { get; set; }
        public bool RemoveIndicationEnabled { get; set; }
        public bool AsLeftRequired { get; set; }
        public bool IsMatchingMatrixIndication { get; set; }
    }
}
