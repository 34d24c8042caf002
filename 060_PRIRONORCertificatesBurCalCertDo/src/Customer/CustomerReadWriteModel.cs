/*
 * Immutable customer record of email, name and phone strings, compared by value.
 */
using PRIRONOR.Certificates.Shared.Domain.Customer;


namespace PRIRONOR.Certificates.BurCalCert.Domain.Customer
{
    public record CustomerReadWriteModel(
        string Email,
        string Name,
        string Phone);
}
