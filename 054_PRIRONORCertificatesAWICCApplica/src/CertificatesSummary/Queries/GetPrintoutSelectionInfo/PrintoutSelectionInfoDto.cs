/*
 * Holds the two flags IsMIDSelected and IsDREPBeltSpeedDeviationExceedsTolerance for printout
 * selection.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPrintoutSelectionInfo
{
    public class PrintoutSelectionInfoDto
    {
        public bool IsMIDSelected { get; set; }

        public bool IsDREPBeltSpeedDeviationExceedsTolerance { get; set; }
    }
}
