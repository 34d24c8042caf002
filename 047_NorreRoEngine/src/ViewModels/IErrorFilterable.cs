/*
 * Exposes a predicate that filters validation errors.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace NorreRo.Engine.ViewModels
{
    public interface IErrorFilterable
    {
        Func<ValidationError, bool> Filter { get; }
    }
}
