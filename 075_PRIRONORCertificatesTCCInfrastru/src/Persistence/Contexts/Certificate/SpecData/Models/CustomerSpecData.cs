/*
 * Serializable contact name, email and phone that TccSpecData stores as CustomerData.
 */
using System;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models
{
    [Serializable]
    public class CustomerSpecData
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }
    }
}
