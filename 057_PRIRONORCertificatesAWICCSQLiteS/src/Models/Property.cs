/*
 * Generic stored text value identified by a type name and a number.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class Property
    {
        public string Type { get; set; }
        public int No { get; set; }
        public string Value { get; set; }
    }
}
