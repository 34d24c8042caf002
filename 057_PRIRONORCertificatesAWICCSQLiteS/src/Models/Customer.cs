/*
 * Stored customer record made only of string fields: address parts, general and service contacts,
 * and a service order number. Id follows EF's key convention, and no length limit is set on any
 * column here.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Customer
    {
        public string Id { get; set; }
        public string City { get; set; }
        public string Postal { get; set; }
        public string StateProv { get; set; }
        public string Country { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string ServiceEmail { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string ServiceOrderNo { get; set; }
    }
}
