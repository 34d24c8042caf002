/*
 * One attribute value of a named electric component, stored as text.
 */
namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class ElectricComps
    {
        public string CompName { get; set; }
        public string AttribName { get; set; }
        public string Value { get; set; }
    }
}
