/*
 * Value-compared record holding two flags, ToAsLeft and ToFinalDirectly.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions;

public record AdvanceOptionsResult(bool ToAsLeft, bool ToFinalDirectly);
