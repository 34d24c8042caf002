/*
 * Repeatability load preview query inheriting every member of GetTestLoadPreviewQuery unchanged.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Queries;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries
{
    public record GetRepeatabilityTestLoadPreviewQuery : GetTestLoadPreviewQuery;
}
