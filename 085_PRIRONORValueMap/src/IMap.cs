/*
 * Declares a two-way map whose pairs can be read through Forward and Reverse views and removed by
 * either key.
 */
namespace PRIRONOR.ValueMap
{
    public interface IMap<T1, T2>
    {
        void Add(T1 t1, T2 t2);

        IMapIndexer<T1, T2> Forward { get; }
        IMapIndexer<T2, T1> Reverse { get; }

        void RemoveForward(T1 index);
        void RemoveReverse(T2 index);
    }
}
