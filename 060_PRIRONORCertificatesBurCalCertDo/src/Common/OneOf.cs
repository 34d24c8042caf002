/*
 * Holds one of two values as a value object, created implicitly from either type and read through
 * Match. Each implicit conversion fills one Maybe and sets the other to None, and equality
 * compares both Maybes in order.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Common;

/// <summary>
/// Typed union of two possibilities
/// </summary>
/// <typeparam name="T1">First input type.</typeparam>
/// <typeparam name="T2">Second input type.</typeparam>
public class OneOf<T1, T2> : ValueObject
{
    protected OneOf()
    {
    }

    public required Maybe<T1> Item1 { get; init; }
    public required Maybe<T2> Item2 { get; init; }

    public T Match<T>(Func<T1, T> forItem1, Func<T2, T> forItem2)
    {
        forItem1.ThrowIfNull(nameof(forItem1));
        forItem2.ThrowIfNull(nameof(forItem2));

        // Item1 is checked first, so if both sides held a value, forItem1 would win.
        if (Item1.HasValue)
        {
            return forItem1(Item1.Value);
        }

        if (Item2.HasValue)
        {
            return forItem2(Item2.Value);
        }

        // Reached when both sides are None.
        throw new InvalidOperationException();
    }

    // Implicits are type casts that keep the value they casted.

    public static implicit operator OneOf<T1, T2>(T1 item) =>
        new()
        {
            Item1 = item,
            Item2 = Maybe<T2>.None
        };

    public static implicit operator OneOf<T1, T2>(T2 item) =>
        new()
        {
            Item1 = Maybe<T1>.None,
            Item2 = item
        };

    /// <summary>
    /// Two unions are equal when both Maybes match, so ones built from equal T1 values compare
    /// equal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Item1;
        yield return Item2;
    }
}
