/*
 * Groups a customer's email, name and phone strings into one positional record that is compared by
 * value.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;

public record CustomerReadWriteModel(string Email, string Name, string Phone);
