/*
 * Immutable value holding a technician's number and name, compared by value.
 */
namespace PRIRONOR.Certificates.Shared.Types;

public record TechnicianRecord(string Number, string Name);
