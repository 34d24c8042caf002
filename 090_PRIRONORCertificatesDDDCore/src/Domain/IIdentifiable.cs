namespace PRIRONOR.Certificates.DDD.Core.Domain
{
    /// <summary>
    /// Marks the model having the identifier of type <typeparamref name="T" />
    /// </summary>
    public interface IIdentifiable<T>
    {
        /// <summary>
        /// The identifier type is chosen by the implementing model.
        /// </summary>
        T Id { get; }
    }
}
