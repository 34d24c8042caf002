/*
 * Holds the default values for one correction factor indication. Each value is wrapped in
 * Lockable. Weight uses Numeric while the other values use plain decimal.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos
{
    public class CorrectionFactorIndicationDefaultDto
    {
        public Guid Id { get; set; }
        public Lockable<Numeric?> Weight { get; set; }
        public Lockable<decimal?> AsLeftValue { get; set; }
        public Lockable<decimal?> RecommendedCorrectionFactor { get; set; }
        public Lockable<decimal?> AsFoundValue { get; set; }
    }
}
