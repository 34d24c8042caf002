/*
 * Value object over a fixed list of model names, queried by Contains with an invariant-culture,
 * case-ignoring match. Equality compares the names in order.
 */
using CSharpFunctionalExtensions;
using static PRIRONOR.Certificates.Common.Utils.Extensions;
using System;
using System.Collections.Generic;

namespace NorreRo.Common.Domain.Titrators.Devices.ValueObjects;

public abstract class DevicesModelBase : ValueObject {
    private readonly string[] _models;

    protected DevicesModelBase(params string[] models) {
        // A null list becomes empty, so Contains finds nothing.
        _models = models ?? Array.Empty<string>();
    }

    public bool Contains(string modelName) {
        return _models.Contains(modelName, StringComparison.InvariantCultureIgnoreCase);
    }

    protected override IEnumerable<object> GetEqualityComponents() {
        foreach (var bn in _models) {
            yield return bn;
        }
    }
}
