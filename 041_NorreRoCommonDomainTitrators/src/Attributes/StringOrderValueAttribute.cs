/*
 * Attribute that adds an integer Order to a string value, and may be placed several times on one
 * enum field.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;

namespace NorreRo.Common.Domain.Titrators.Attributes;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class StringOrderValueAttribute : StringValueAttribute {
    public StringOrderValueAttribute(string value, int order) : base(value) {
        this.Order = order;
    }

    public int Order { get; private set; }
}
