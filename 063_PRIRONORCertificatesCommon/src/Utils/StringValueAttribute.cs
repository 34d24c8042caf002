using System;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Display or external text of an enum member; a member may carry several (the first is its
    /// main text, the others are accepted when parsing).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
