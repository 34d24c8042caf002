/*
 * An immutable MediatR request carrying the device, certificate, provider, contact and customer
 * values for recording initial certificate data.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData
{
    /// <summary>
    /// A handler returns Unit on success or an IValidationState describing why the data was
    /// rejected.
    /// </summary>
    public record AddInitialCertificateDataCommand : IRequest<Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Init-only properties can be set only when the record is created.
        /// </summary>
        public long ArmDeviceId { get; init; } 
        
        public string CertificateCode { get; init; }
        
        public string ServiceProvider { get; init; }
        
        public string AssignmentContactData { get; init; }
        
        public string CustomerId { get; init; }
        
        public string CertificateId { get; init; }
    }
}
