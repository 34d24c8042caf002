/*
 * Declares an index that may chain to a nested sub-index, plus a typed form.
 */
namespace PRIRONOR.Certificates.Shared.Types
{
    public interface IIndexer
    {
        object Index { get; }
        bool IsSub { get; }
        IIndexer Sub { get; }
    }

    public interface IIndexer<out T> : IIndexer
    {
        /// <summary>
        /// new hides the object-typed Index with one of type T.
        /// </summary>
        new T Index { get; }
    }
}
