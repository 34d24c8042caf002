/*
 * Gives CertificateWeightSets its own type with nothing added, which the import cache fills with
 * weight sets read from a certificate document.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.EP.Domain.WeightSets;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl
{
    public class ImportedWeightSetProvider : CertificateWeightSets
    {
        public ImportedWeightSetProvider(IDomainEventDispatcher domainEventDispatcher, ITypeMapper mapper) : base(domainEventDispatcher, mapper)
        {
        }
    }
}
