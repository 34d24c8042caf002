/*
 * Hands back the customer record nested in a certificate record; when the certificate holds no
 * customer the result is null.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Customer;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.Readers
{
    using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

    public class CustomerDataModelReader :
        DataModelReader<CertificateDataModel, CustomerDataModel>
    {
        public override CustomerDataModel Read(CertificateDataModel source)
        {
            return source.Customer;
        }
    }
}
