/*
 * Binds the generic DataValidator to MethodSelectionCertificateRemarksDto and
 * MethodSelectionCertificateRemarksCandidate. It declares nothing further, so all validation
 * behaviour is inherited from the base class.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Validators
{
    public sealed class MethodSelectionCertificateRemarksValidator
        : DataValidator<MethodSelectionCertificateRemarksDto, MethodSelectionCertificateRemarksCandidate>
    {
        /// <summary>
        /// Both factories are handed to the base unchanged, and being sealed, this validator cannot
        /// be subclassed.
        /// </summary>
        public MethodSelectionCertificateRemarksValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
