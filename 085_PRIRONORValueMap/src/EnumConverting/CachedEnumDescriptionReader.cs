/*
 * Defines an attribute that attaches a non-empty description to an enum field, and a reader that,
 * at construction, finds each enum value's field, takes the first such attribute's text and caches
 * it per value for later lookups.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.ValueMap.EnumConverting
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            if (string.IsNullOrEmpty(description))
            {
                // An empty string is rejected with the same exception as null.
                throw new ArgumentNullException(nameof(description));
            }

            Description = description;
        }

        public virtual string Description { get; }
    }

    public class CachedEnumDescriptionReader<TEnum> : IEnumDescriptionReader<TEnum> where TEnum : struct
    {
        private readonly Dictionary<TEnum, string> _descriptions = new Dictionary<TEnum, string>();

        public CachedEnumDescriptionReader()
        {
            var type = typeof(TEnum);

            if (!type.IsEnum)
            {
                throw new InvalidOperationException("This class can only be used for enums");
            }

            foreach (TEnum value in Enum.GetValues(type))
            {
                var fieldInfo = type.GetMember(value.ToString())[0];
                var attributes = fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), true);
                // Values without the attribute are stored with an empty description, so
                // GetDescription still succeeds for them.
                var description = attributes.Length > 0 ? ((EnumDescriptionAttribute) attributes[0]).Description : string.Empty;
                _descriptions.Add(value, description);
            }
        }

        /// <summary>
        /// A value that is not a defined member, such as a cast integer, has no entry, and the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public string GetDescription(TEnum value) => _descriptions[value];
    }
}
