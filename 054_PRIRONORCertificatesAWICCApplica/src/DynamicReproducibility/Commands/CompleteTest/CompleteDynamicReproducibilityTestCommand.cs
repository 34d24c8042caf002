using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CompleteTest
{
    /// <summary>
    /// Command to Complete Dynamic Reproducibility test after Indications Confirmed
    /// </summary>
    public class CompleteDynamicReproducibilityTestCommand: IRequest<CSharpFunctionalExtensions.Result<Unit,PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>>
    {
        /// <summary>
        /// All four parts of the identifier must be set, because the handler reads each of them to
        /// build the test id.
        /// </summary>
        public CertificateTestIdDto TestId { get; set; }
    }
}
