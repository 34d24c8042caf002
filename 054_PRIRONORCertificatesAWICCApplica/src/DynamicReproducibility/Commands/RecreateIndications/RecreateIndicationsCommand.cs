/*
 * MediatR request to recreate a certificate test's indications, answered with Unit on success or
 * an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.RecreateIndications
{
    public record RecreateIndicationsCommand : IRequest<Result<Unit, IValidationState>>
    {
        public CertificateTestIdDto TestId { get; set; }
        /// <summary>
        /// Payload describing the new indications, applied to the test named by TestId.
        /// </summary>
        public DynamicReproducibilityTestRecreateIndicationsDto RecreateIndicationsDto { get; set; }
        /// <summary>
        /// Free-text reason sent with the recreation; this record does not check it for null or
        /// empty.
        /// </summary>
        public string Reason { get; set; }
    }
}
