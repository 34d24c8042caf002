/*
 * Read-only collection of weight sets: each Add returns a new collection built from a copy of the
 * current items plus the new ones, leaving the original unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Collections;

public sealed class WeightSetsCollection : IReadOnlyCollection<WeightSet>
{
    private readonly List<WeightSet> _items;

    public int Count => _items.Count;

    public WeightSetsCollection(IEnumerable<WeightSet> items)
    {
        // Copies the input into a private list, so later changes to the caller's sequence do not
        // show here.
        _items = new List<WeightSet>(items);
    }

    public WeightSetsCollection Add(WeightSet item)
    {
        var newList = _items.ToList();
        newList.Add(item);
        return new WeightSetsCollection(newList);
    }

    public WeightSetsCollection Add(IEnumerable<WeightSet> items)
    {
        var newList = _items.ToList();
        newList.AddRange(items);
        return new WeightSetsCollection(newList);
    }

    public IEnumerator<WeightSet> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
