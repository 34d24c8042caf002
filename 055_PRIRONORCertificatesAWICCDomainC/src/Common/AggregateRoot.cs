namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common
{
    /// <summary>
    /// The root entity of an aggregate: the unit that a repository loads and stores.
    /// </summary>
    public abstract class AggregateRoot<T> : DomainEntity<T>
    {
    }
}
