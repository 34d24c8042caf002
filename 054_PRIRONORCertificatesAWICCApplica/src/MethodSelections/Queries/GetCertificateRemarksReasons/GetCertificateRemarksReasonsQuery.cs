using System.Collections.Generic;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetCertificateRemarksReasons
{
    /// <summary>
    /// Represents Data Transfer Object for the <see cref="GetCertificateRemarksReasonsQuery"/> for the <see cref="CertificateRemarksDto.Reasons"/>.
    /// </summary>
    public class CertificateRemarksReasonsDto : StatefulObject<MethodSelectionReasonsState>
    {
        /// <summary>
        /// List of the selected reasons for a test that had no Eccentricity results.
        /// </summary>
        public IReadOnlyList<Lockable<string>> NoEccentricityTestReasons { get; set; } = default!;

        /// <summary>
        /// List of the selected reasons for a test that had no Reproducibility results.
        /// </summary>
        public IReadOnlyList<Lockable<string>> NoReproducibilityTestReason { get; set; } = default!;
        
        /// <summary>
        /// List of the selected reasons for a test from the Method Selection All Conveyors were not tested remarks.
        /// </summary>
        public IReadOnlyList<Lockable<string>> NoAllConveyorsSelectedReasons { get; set; } = default!;

        /// <summary>
        /// Determines if the Remarks Conveyors should have the open remarks disabled.
        /// </summary>
        public bool OpenRemarksDisabled { get; set; }
    }

    /// <summary>
    /// Represents the query for retrieving the Remarks Method Selections Reasons information.
    /// </summary>
    public sealed record GetCertificateRemarksReasonsQuery : IRequest<CertificateRemarksReasonsDto>
    {
    }
}
