/*
 * Customer model for this certificate type that adds no members, so both constructors only pass
 * through to CertificateCustomer, the second building from a Customer and a Device.
 */
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using System;

namespace NorreRo.Dkd.Models
{
    [Serializable]
    public class DkdCustomer : CertificateCustomer, IDkdCustomer, ICertificateCustomer
    {
        public DkdCustomer()
        { }

        public DkdCustomer(Customer customer, Device device)
            : base(customer, device)
        { }
    }
}
