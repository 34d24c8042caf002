/*
 * Abstract base for aggregate roots; it adds no members to the entity.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;

public abstract class BurCalCertAggregateRoot<TId> : BurCalCertEntity<TId>
    where TId : System.IComparable<TId>
{
    protected BurCalCertAggregateRoot()
    { }
}
