/*
 * Empty base classes for aggregate roots, adding nothing to Entity and Entity<T>.
 */
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.Shared.Domain
{
    public class AggregateRoot : Entity
    {
    }

    public class AggregateRoot<T> : Entity<T> where T : System.IComparable<T>
    {
    }
}
