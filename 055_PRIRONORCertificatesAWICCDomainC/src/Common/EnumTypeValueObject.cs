using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValidationErrors.Errors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common
{
    /// <summary>
    /// Closed set of named values: the instances are the public static fields of T. A value is
    /// found by its name or by its display name.
    /// </summary>
    public abstract class EnumTypeValueObject<T> : ValueObject where T : EnumTypeValueObject<T>
    {
        private static T[] _all;

        protected EnumTypeValueObject()
        {
        }

        protected EnumTypeValueObject(string name, string displayName = null)
        {
            Name = name;
            DisplayName = displayName ?? name;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public static IEnumerable<T> GetAll => GetAllEnumValues;

        protected static IEnumerable<T> GetAllEnumValues =>
            _all ??= typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
                .Where(f => f.FieldType == typeof(T))
                .Select(f => (T)f.GetValue(null))
                .Where(v => v != null)
                .ToArray();

        protected static Maybe<T> FindByNameOrDisplayName(string value) =>
            GetAllEnumValues.FirstOrDefault(x => x.Name == value)
            ?? GetAllEnumValues.FirstOrDefault(x => x.DisplayName == value);

        public static Result<string, IValidationState> ValidateName(string value) =>
            ValidationStateBuilder.Pure(value)
                .AppendErrorIf(FindByNameOrDisplayName(value).HasNoValue, GeneralErrors.ValueNotSupported(typeof(T).Name));

        protected static T GetValueFromNameOrDisplayName(string value) =>
            FindByNameOrDisplayName(value).GetValueOrDefault();

        public override string ToString() => Name;

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Name;
        }
    }
}
