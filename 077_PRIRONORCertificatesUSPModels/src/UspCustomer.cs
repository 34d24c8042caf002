/*
 * Extends the common certificate customer with three extra name lines and three extra address
 * lines. The two-argument constructor takes them from the source customer, then lets a pending
 * proposed change override each field where it supplies a value.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.USP.Models
{
    [Serializable]
    public class UspCustomer : CertificateCustomer
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild this type; it leaves
        /// all six fields null.
        /// </summary>
        public UspCustomer()
        { }

        public UspCustomer(Customer customer, Device device)
            : base(customer, device)
        {
            var proposedChange = customer.ProposedChange;
            Name2 = customer.Name2;
            Name3 = customer.Name3;
            Name4 = customer.Name4;
            Address3 = customer.Address3;
            Address4 = customer.Address4;
            Address5 = customer.Address5;

            // A proposed field wins only when non-empty. With Name2 "A", a proposed "B" gives "B",
            // while a proposed "" or null keeps "A", so a proposed change cannot blank a field.
            if (proposedChange != null)
            {
                Name2 = string.IsNullOrEmpty(proposedChange.Name2) ? Name2 : proposedChange.Name2;
                Name3 = string.IsNullOrEmpty(proposedChange.Name3) ? Name3 : proposedChange.Name3;
                Name4 = string.IsNullOrEmpty(proposedChange.Name4) ? Name4 : proposedChange.Name4;
                Address3 = string.IsNullOrEmpty(proposedChange.Address3) ? Address3 : proposedChange.Address3;
                Address4 = string.IsNullOrEmpty(proposedChange.Address4) ? Address4 : proposedChange.Address4;
                Address5 = string.IsNullOrEmpty(proposedChange.Address5) ? Address5 : proposedChange.Address5;
            }
        }

        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
    }
}
