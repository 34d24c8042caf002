/*
 * Kinds of tolerance annex; the certificate and the specification each hold one selection.
 */
namespace NorreRo.Dkd.Models
{
    public enum ToleranceType
    {
        None,
        Verification,
        Process,
        Manufacturer,
        Customer
    }
}
