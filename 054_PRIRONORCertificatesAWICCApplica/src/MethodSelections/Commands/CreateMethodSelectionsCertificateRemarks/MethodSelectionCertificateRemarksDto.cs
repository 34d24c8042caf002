/*
 * Carries the certificate-remark texts for a method selection: a reason and an explanation each
 * for eccentricity, reproducibility and unselected conveyors, plus a flag for disabled open
 * remarks.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;

public class MethodSelectionCertificateRemarksDto :
    ValidatableStatefulObject<MethodSelectionsCertificateRemarksState>
{
    public string EccentricityTestReason { get; set; }

    public string EccentricityTestReasonExplanation { get; set; }
    public string ReproducibilityTestReason { get; set; }

    public string ReproducibilityTestReasonExplanation { get; set; }

    public string NotAllConveyorsSelectedReason { get; set; }

    public string NotAllConveyorsSelectedReasonExplanation { get; set; }
    /// <summary>
    /// The handler overwrites this from project settings before mapping, so any value the caller
    /// sets is not kept.
    /// </summary>
    public bool OpenRemarksDisabled { get; set; }
}
